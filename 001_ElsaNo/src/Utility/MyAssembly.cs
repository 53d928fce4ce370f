/*
 * Reads a text resource embedded in this class's own assembly and returns its full content.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ElsaNo.Utility
{
	internal class MyAssembly
	{
		public MyAssembly()
		{
		}

		public string GetEmbeddedResource(string resPath)
		{
			Assembly 		assembly	= GetType().Assembly;
			// resPath must be the full manifest resource name. An unknown name yields a null
			// stream, and the reader then throws.
			Stream 			stream 		= assembly.GetManifestResourceStream(resPath);
			StreamReader 	reader 		= new StreamReader(stream);
			string 			szResult 	= reader.ReadToEnd();
			reader.Close();
			return szResult;
		}
	}
}
