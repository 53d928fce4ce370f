/*
 * Wraps a string in a small XML document whose root element holds the RC2-encrypted,
 * Base64-encoded text, and unwraps it again. Encode and Decode only handle the XML and hand the
 * payload to Rc2Encode and Rc2Decode. Both of those build their key from the shared static m_key,
 * so both sides must use the same value.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Web;

namespace ElsaNo.Security
{
	public class MyRC2
	{
		public static string Encode(string description, string data)
		{
			XmlDocument	hDocument = new XmlDocument();

			hDocument.AppendChild(hDocument.CreateXmlDeclaration("1.0","utf-8","yes"));
			hDocument.AppendChild(hDocument.CreateComment(description));
			// ExchangeData is the document's root element, which is why Decode can find it with
			// the absolute path /ExchangeData.
			hDocument.AppendChild(hDocument.CreateElement("ExchangeData")).InnerText = Rc2Encode(data);

			StringBuilder sbTMP = new StringBuilder();
			hDocument.WriteTo(new XmlTextWriter(new StringWriter(sbTMP)));
			return sbTMP.ToString();
		}
		public static string Decode(string xml)
		{
			XmlDocument	hDocument = new XmlDocument();
			hDocument.XmlResolver = null;
			
			hDocument.LoadXml(xml);
			XmlNode oItem = hDocument.SelectSingleNode("/ExchangeData");
			// If the root element is not ExchangeData, SelectSingleNode returns null and this line
			// throws a NullReferenceException.
			return Rc2Decode(oItem.InnerText);
		}
		public static string m_key = "CHANGEME";
		public static string Rc2Encode(string data)
		{
			RC2 hCipher = new RC2CryptoServiceProvider();
			// The key is the UTF-8 bytes of m_key, so the string's byte length sets the RC2 key
			// size.
			byte[] bKey = System.Text.Encoding.UTF8.GetBytes(m_key);
			byte[] IV = new byte[8];			// 0으로 초기화된 8바이트 배열임.
			// With the default CBC mode and PKCS7 padding, the output is padded to whole 8-byte
			// blocks: 5 input bytes become 8 cipher bytes, which is 12 Base64 characters.
			ICryptoTransform  encryptor = hCipher.CreateEncryptor(bKey, IV);

			// 텍스트를 바이트 배열로 변환
			byte[] toEncryptBytes  = System.Text.Encoding.UTF8.GetBytes(data);

			// Base64 형식의 문자열로 저장
			return Convert.ToBase64String(encryptor.TransformFinalBlock(toEncryptBytes, 0, toEncryptBytes.Length));
		}
		public static string Rc2Decode(string data)
		{
			RC2 hCipher = new RC2CryptoServiceProvider();
			byte[] bKey = System.Text.Encoding.UTF8.GetBytes(m_key);
			byte[] IV = new byte[8];			// 0으로 초기화된 8바이트 배열임.
			ICryptoTransform decryptor = hCipher.CreateDecryptor(bKey, IV);

			// 텍스트를 바이트 배열로 변환
			byte[] toDecryptBytes = Convert.FromBase64String(data);

			// 문자열로 변환
			return System.Text.Encoding.UTF8.GetString(decryptor.TransformFinalBlock(toDecryptBytes, 0, toDecryptBytes.Length));
		}
	}
}
