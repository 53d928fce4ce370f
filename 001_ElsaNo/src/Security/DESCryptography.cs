/*
 * Encrypts a string with DES into an uppercase hex string and decrypts that hex back to text,
 * keeping the key and IV as Base64 text. If either one is empty when Encrypt runs, a random key
 * and IV are generated and stored, so decrypting needs the same instance or another one given the
 * same Key and IV values. Decrypt returns empty when either one is unset. CreateDESProvider
 * derives the key and IV from the SHA-1 hash of a seed.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
	
namespace ElsaNo.Security
{
	public class DESCryptography
	{
        protected string m_strKey = string.Empty;
        protected string m_strIV = string.Empty;

	    public DESCryptography ()
		{		
		}

		public DESCryptography(byte[] Key,byte[] IV) : this()
		{
            m_strKey = Convert.ToBase64String(Key);
            m_strIV = Convert.ToBase64String(IV);
		}

        public virtual string Key
        {
            get { return m_strKey; }
            set { m_strKey = value; }
        }

        public virtual string IV
        {
            get { return m_strIV; }
            set { m_strIV = value; }
        }

		public virtual string Encrypt(string pToEncrypt)
		{
			// Empty input returns "" before any key is made. The length is then counted again in
			// UTF-8 bytes: "é" is 1 char but 2 bytes.
			int iOrgLen = pToEncrypt.Length;

			if(iOrgLen <= 0) return string.Empty;

			byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(pToEncrypt);
			iOrgLen = inputByteArray.Length;

			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

			if (m_strIV == string.Empty || m_strKey == string.Empty)
			{
				provider.GenerateKey();
				provider.GenerateIV();
			
				m_strKey = Convert.ToBase64String(provider.Key);
                m_strIV = Convert.ToBase64String(provider.IV);
			}
			else
			{
				try
				{
					provider.Key = Convert.FromBase64String(m_strKey);
					provider.IV = Convert.FromBase64String(m_strIV);
				}
				catch(System.Exception ex)
				{
					throw ex;
				}
			}

			MemoryStream stream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(stream,provider.CreateEncryptor(),CryptoStreamMode.Write);

			int readlen = 0;
			int buflen = 100;

			// 按块加密
			do
			{
				// Writes in pieces of at most 100 bytes; 250 bytes are written as 100, 100 and 50.
				buflen = Math.Min(buflen,iOrgLen - readlen);

				cryptoStream.Write(inputByteArray,readlen,buflen);
				readlen += buflen;
			}while(readlen < iOrgLen);

			// Closing writes the final padded block before the bytes are read. DES blocks are 8
			// bytes, so 5 input bytes give 8 cipher bytes, or 16 hex chars.
			cryptoStream.Close();
			StringBuilder builder = new StringBuilder();
			foreach (byte b in stream.ToArray())
			{
				builder.AppendFormat("{0:X2}", b);
			}
			stream.Close();
			return builder.ToString();
		}

		public string Decrypt(string pToDecrypt) 
		{
			if(pToDecrypt.Length == 0) return string.Empty;
			
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
			// Two hex characters make one byte, so an odd trailing character is dropped. The hex
			// is parsed before the key check, so bad hex throws even when no key is set.
			byte[] buffer = new byte[pToDecrypt.Length / 2];
			for (int i = 0; i < buffer.Length; i++)
			{
				buffer[i] = (byte) Convert.ToInt32(pToDecrypt.Substring(i * 2, 2), 16);
			}

			if (m_strIV == string.Empty || m_strKey == string.Empty) return string.Empty;

			provider.Key = Convert.FromBase64String(m_strKey);
			provider.IV = Convert.FromBase64String(m_strIV);

			MemoryStream stream = new MemoryStream(buffer);
			CryptoStream cryptoStream = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Read);
			StreamReader reader = new StreamReader(cryptoStream);
			string str = reader.ReadToEnd();

			reader.Close();
			return str;
		}

		private static DESCryptography CreateDESProvider(string seed) 
		{
			SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
			// SHA-1 gives 20 bytes; bytes 0–7 become the key, 8–15 the IV, and 16–19 are not used.
			// The seed is encoded as UTF-16.
			byte[] hash = provider.ComputeHash(Encoding.Unicode.GetBytes(seed));
			byte[] key = new byte[8];
			byte[] iv = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				key[i] = hash[i];
				iv[i] = hash[i + 8];
			}
			return new DESCryptography(key, iv);
		}
	}
}
