/*
 * Checks the ElsaNo.Security helpers by round trip or known output: DES encryption with a
 * generated or given key and IV, MD5 hashing with an optional salt, and RC2 encoding wrapped in an
 * XML envelope.
 */
using System;
using System.Text;
using ElsaNo.Security;
using Xunit;

namespace Tests
{
    public class SecurityTests
    {
        [Fact]
        public void DesEncryptsAndDecryptsWithAGeneratedOrGivenKey()
        {
            var des = new DESCryptography();
            string secret = des.Encrypt("密码 password, long enough to take more than one hundred bytes in UTF-8 so that the block loop runs twice ...");
            // Encrypt with no key given creates one, which the same instance then uses to decrypt.
            Assert.NotEqual("", des.Key);
            Assert.Equal("密码 password, long enough to take more than one hundred bytes in UTF-8 so that the block loop runs twice ...", des.Decrypt(secret));

            byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 }, iv = { 8, 7, 6, 5, 4, 3, 2, 1 };
            string fixedKey = new DESCryptography(key, iv).Encrypt("abc");
            Assert.Equal(fixedKey, new DESCryptography(key, iv).Encrypt("abc"));
            Assert.Equal("abc", new DESCryptography(key, iv).Decrypt(fixedKey));
            // The same key and IV give the same output each time. Three bytes fill one eight-byte
            // block, written as sixteen upper-case hex digits.
            Assert.Matches("^[0-9A-F]{16}$", fixedKey);
        }

        [Fact]
        public void DesGivesEmptyForEmptyInputOrMissingKey()
        {
            Assert.Equal("", new DESCryptography().Encrypt(""));
            Assert.Equal("", new DESCryptography().Decrypt(""));
            // A fresh instance has no key, so decrypting even well-formed hex gives an empty
            // string.
            Assert.Equal("", new DESCryptography().Decrypt("0011223344556677"));
        }

        [Fact]
        public void Md5HashesPasswordsWithSaltAndBytes()
        {
            Assert.Equal(MyMD5.Encrypt("pw"), MyMD5.Encrypt("pw", null));
            // The salt is appended to the password before hashing. A null salt, or a null
            // password, hashes like an empty one.
            Assert.Equal(MyMD5.Encrypt("pwsalt"), MyMD5.Encrypt("pw", "salt"));
            Assert.NotEqual(MyMD5.Encrypt("pw"), MyMD5.Encrypt("pw", "salt"));
            Assert.Equal(MyMD5.Encrypt(""), MyMD5.Encrypt(null));

            byte[] abc = Encoding.ASCII.GetBytes("abc");
            // This is the standard MD5 digest of "abc", in lower-case hex with no separators.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MyMD5.MD5ToHexString(abc));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", BitConverter.ToString(MyMD5.MD5_Byte(abc)).Replace("-", "").ToLower());
        }

        [Fact]
        public void Rc2WrapsDataInAnXmlEnvelope()
        {
            string xml = MyRC2.Encode("orders", "数据 <1> & 2");
            Assert.Contains("<!--orders-->", xml);
            Assert.Contains("<ExchangeData>", xml);
            Assert.DoesNotContain("数据", xml);
            Assert.Equal("数据 <1> & 2", MyRC2.Decode(xml));
            Assert.Equal("plain", MyRC2.Rc2Decode(MyRC2.Rc2Encode("plain")));
        }
    }
}
