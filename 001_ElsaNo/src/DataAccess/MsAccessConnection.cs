/*
 * Describes a connection to an Access database file. It builds the connection string for the Odbc
 * or OleDb type from the file name and optional credentials, unless a custom string is set. The
 * base class uses that string to test and serialize the connection.
 */
namespace ElsaNo.DataAccess
{
	/// <summary>
	/// ä¸Access æ°æ®åºè¿è¡è¿æ¥çç±»
	/// Summary description for MsAccessConnection.
	/// </summary>
	public sealed partial class MsAccessConnection : DataSourceConnection
	{
		// Fields
		private string m_Filename;
		private string m_Username;
		private string m_Password;
		private string m_CustomString;
		/// <summary>
		/// è·åå½åAccessæä»¶çåç§°
		/// </summary>
		public string Filename
		{
			get
			{
				return m_Filename;
			}
		}
		/// <summary>
		/// è·åç¨æ·å
		/// </summary>
		public string Username
		{
			get
			{
				return m_Username;
			}
		}
		/// <summary>
		/// è·åå¯ç 
		/// </summary>
		public string Password
		{
			get
			{
				return m_Password;
			}
		}
		/// <summary>
		/// è·åèªå®ä¹å­ä¸²
		/// </summary>
		public string CustomString
		{
			get
			{
				return m_CustomString;
			}
		}

		/// <summary>
		/// è·åå½åè¿æ¥çæ°æ®åºç±»å
		/// </summary>
		public override DataSourceType DataSourceType
		{
			get
			{
				return DataSourceType.MsAccess;
			}
		}
		/// <summary>
		/// è·åå½åæååè¿æ¥çæ°æ®åºè¿æ¥å­ç¬¦ä¸²
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				// A non-empty custom string is returned unchanged, whatever the connection type.
				if(CustomString!=null && CustomString.Length!=0)
					return m_CustomString;

				switch(this.ConnectionType)
				{
					case ConnectionType.Odbc:
						// Credentials are added when either the user name or the password is
						// non-empty. The doubled braces produce literal braces, e.g. DBQ=a.mdb;
						// Driver={Microsoft Access Driver (*.mdb)};.
						if((Username == null || Username.Length == 0) 
							&& (Password == null || Password.Length == 0))
							return string.Format("DBQ={0}; Driver={{Microsoft Access Driver (*.mdb)}};",
								Filename);
						else
							return string.Format("DBQ={0}; Driver={{Microsoft Access Driver (*.mdb)}}; Uid={1}; Pwd={2};",
								Filename, Username, Password);
					case ConnectionType.OleDb:
						// The OleDb form quotes the file name and passes only the password, as the
						// database password; Username is not used here.
						if((Username == null || Username.Length == 0) 
							&& (Password == null || Password.Length == 0))
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=\"{0}\";", 
								Filename);
						else
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=\"{0}\"; Jet OLEDB:Database Password={1};",
								Filename, Password);
				}
				// SqlClient, OracleClient and any other type give null.
				return null;
			}
		}
		/// <summary>
		/// æé ä¸æ¡ Microsoft Access Database File ç SQLConnection
		/// </summary>
		/// <param name="customString">èªå®ä¹è¿æ¥å­ç¬¦ä¸²ï¼å¯ä»¥å¿½ç¥</param>
		public MsAccessConnection(ConnectionType type, string filename, string username, string password, string customString) : base(type)
		{
			m_Filename = filename;
			m_Username = username;
			m_Password = password;
			m_CustomString = customString;
		}
	}
}
