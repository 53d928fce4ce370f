/*
 * Describes an Oracle connection by the data source held in AgentName, a user and a password. It
 * builds the matching string for the Odbc, OleDb or OracleClient type unless a custom string is set.
 */
namespace ElsaNo.DataAccess
{
	/// <summary>
	/// Summary description for OracleOracleConnection.
	/// </summary>
	public sealed class OracleOracleConnection : DataSourceConnection
	{
		// Fields
		private string m_AgentName;
		private string m_Username;
		private string m_Password;
		private string m_CustomString;
		/// <summary>
		/// è·åæå¡å¨å
		/// </summary>
		public string AgentName
		{
			get
			{
				return m_AgentName;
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
				return DataSourceType.OracleOracle;
			}
		}
		/// <summary>
		/// è·åå½åæååè¿æ¥çæ°æ®åºè¿æ¥å­ç¬¦ä¸²
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				// A non-empty custom string takes priority over the built forms.
				if(CustomString!=null && CustomString.Length!=0)
					return m_CustomString;

				switch(this.ConnectionType)
				{
					case ConnectionType.Odbc:
						return string.Format("Driver=Microsoft ODBC for Oracle;Server={0};Uid={1};Pwd={2};",AgentName,Username,Password);
					case ConnectionType.OleDb:
						// Arguments are passed as password, user, agent, so {0} is Password, {1}
						// Username and {2} AgentName; both templates use this order.
						return string.Format("Provider=MSDAORA.1; Password={0}; User ID={1}; Data Source={2}; Persist Security Info=False;",
							Password, Username, AgentName);
					case ConnectionType.OracleClient:
						// Turns integrated security off, so the user and password given here are
						// what the connection uses.
						return string.Format("Data Source={2}; User ID={1}; Password={0}; Integrated Security=no;",
							Password, Username, AgentName);
				}

				// SqlClient and other types give null, which IsConnectible reports as not
				// connectible.
				return null;
			}
		}
		/// <summary>
		/// Creates a connection description for an Oracle database.
		/// </summary>
		/// <param name="customString">èªå®ä¹è¿æ¥å­ç¬¦ä¸²ï¼å¯ä»¥å¿½ç¥</param>
		public OracleOracleConnection(ConnectionType type, string agentName, string username, string password, string customString) : base(type)
		{
			m_AgentName = agentName;
			m_Username = username;
			m_Password = password;
			m_CustomString = customString;
		}
	}
}
