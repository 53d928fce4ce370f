namespace ElsaNo.DataAccess
{
	public class OracleOracleConnection : DataSourceConnection
	{
		private string	m_AgentName;        // TNSNAME Name
		private string	m_Username;
		private string	m_Password;
		private string	m_CustomString;

		public string AgentName							{ get { return m_AgentName;         } }
		public string Username							{ get { return m_Username;        } }
		public string Password							{ get { return m_Password;        } }
		public string CustomString						{ get { return m_CustomString;        } }

		public override DataSourceType DataSourceType		{ get { return DataSourceType.OracleOracle; } }

		public override string ConnectionString			
		{ 
			get
			{
				if(CustomString != null && CustomString.Length > 0) return CustomString;
				switch( this.ConnectionType )
				{
					case ConnectionType.Odbc:
						return string.Format("Driver=Microsoft ODBC for Oracle;Server={0};Uid={1};Pwd={2};",AgentName,Username,Password);
					case ConnectionType.OleDb:
						return string.Format("Provider=MSDAORA;Data Source={0};User ID={1};Password={2};",AgentName,Username,Password);
					case ConnectionType.OracleClient:
						return string.Format("Data Source={0};User ID={1};Password={2};",AgentName,Username,Password);
				}
				return null;
			} 
		}

		public OracleOracleConnection(ConnectionType type, string agentName, string username, string password, string customString):base(type) 
		{
			m_AgentName = agentName;
			m_Username = username;
			m_Password = password;
			m_CustomString = customString;
		}
	}
}
