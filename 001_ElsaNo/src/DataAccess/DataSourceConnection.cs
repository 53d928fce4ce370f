/*
 * Base for connection descriptions of several database kinds. Each subclass supplies its
 * DataSourceType and builds ConnectionString from its own fields, while the base keeps the
 * ConnectionType fixed at construction. IsConnectible turns the string into a real ADO.NET
 * connection of that type and tries to open it. Serialize and Deserialize convert a description to
 * and from a DataSource XML element, switching on the data source type to cast to or construct the
 * matching subclass, so a new subclass needs both switches extended.
 */
using System;

namespace ElsaNo.DataAccess
{
	/// <summary>
	/// Summary description for DataSourceConnection.
	/// </summary>
	public abstract class DataSourceConnection
	{
		// Fields
		protected ConnectionType m_ConnectionType;
		/// <summary>
		/// è·åå½åè¿æ¥çæ°æ®åºç±»å
		/// </summary>
		public abstract DataSourceType DataSourceType{get;} 
		/// <summary>
		/// è·åå½åè¿æ¥åå­ç¬¦ä¸²
		/// </summary>
		public abstract string ConnectionString{get;}
		/// <summary>
		/// è·åè¿æ¥æ¹å¼ç±»å
		/// </summary>
		public ConnectionType ConnectionType
		{
			get
			{
				return m_ConnectionType;
			}
		}
		// Constructors
		protected DataSourceConnection(ConnectionType connectionType)
		{
			m_ConnectionType = connectionType;
		}
		/// <summary>
		/// æå®è¿æ¥æ¹å¼çæ°æ®åºè¿æ¥æ¯å¦è½å¯éæåè¿æ¥æ¶æ¯
		/// </summary>
		/// <returns>trueè°ç¨å¯è¿æ¥falseè°ç¨ä¸å¯è¿æ¥</returns>
		public bool IsConnectible()
		{
			// Subclasses return null when their fields have no form for the chosen connection
			// type, for example Oracle settings with SqlClient. That case reports false without opening
			// anything.
			if(ConnectionString == null)
				return false;
			System.Data.IDbConnection oConn = null;
			// Create Connection
			switch(this.ConnectionType)
			{
				case ConnectionType.Odbc:
					oConn = new System.Data.Odbc.OdbcConnection(ConnectionString);
					break;
				case ConnectionType.OleDb:
					oConn = new System.Data.OleDb.OleDbConnection(ConnectionString);
					break;
				case ConnectionType.OracleClient:
					oConn = new System.Data.OracleClient.OracleConnection(ConnectionString);
					break;
				case ConnectionType.SqlClient:
					oConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
					break;
				// A connection type with no case here has no provider and counts as not
				// connectible.
				default:
					return false;
			}
			// Open Connection
			try
			{
				// Open throws when the server, file or credentials are unusable; such exceptions
				// are caught below and reported as false.
				oConn.Open();
				if(oConn.State != System.Data.ConnectionState.Open)
					return false;
				oConn.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}
		#region Deserialize and serialize
		/// <summary>
		/// ç»ä¸è¿æ¥å­ç¬¦ä¸²çè·å¾æ¹æ³,å¹¶ä»¥xmlæ¹å¼è¿åè¿æ¥å­ç¬¦ä¸²
		/// </summary>
		/// <returns>xmlè¿æ¥å­ç¬¦ä¸²,å¼å«ä¸ºDataSource</returns>
		public string Serialize()
		{
			System.Xml.XmlDataDocument xmlDoc = new System.Xml.XmlDataDocument();
			System.Xml.XmlElement root = xmlDoc.CreateElement("DataSource");
			// Create header data
			root.AppendChild(xmlDoc.CreateElement("DataSourceType")).InnerText = this.DataSourceType.ToString();
			root.AppendChild(xmlDoc.CreateElement("ConnectionType")).InnerText = this.ConnectionType.ToString();
			// Create subclass-attributes data
			switch(this.DataSourceType)
			{
				case DataSourceType.MsAccess:
					// Casts this to the subclass whose DataSourceType is MsAccess. Each case
					// writes that subclass's own fields under the element names Deserialize reads
					// back.
					root.AppendChild(xmlDoc.CreateElement("Filename")).InnerText = ((MsAccessConnection)this).Filename;
					root.AppendChild(xmlDoc.CreateElement("Username")).InnerText = ((MsAccessConnection)this).Username;
					root.AppendChild(xmlDoc.CreateElement("Password")).InnerText = ((MsAccessConnection)this).Password;
					root.AppendChild(xmlDoc.CreateElement("CustomString")).InnerText = ((MsAccessConnection)this).CustomString;
					break;
				case DataSourceType.MsSqlServer:
					root.AppendChild(xmlDoc.CreateElement("ServerName")).InnerText = ((MsSqlServerConnection)this).ServerName;
					root.AppendChild(xmlDoc.CreateElement("DatabaseName")).InnerText = ((MsSqlServerConnection)this).DatabaseName;
					root.AppendChild(xmlDoc.CreateElement("LoginName")).InnerText = ((MsSqlServerConnection)this).LoginName;
					root.AppendChild(xmlDoc.CreateElement("Password")).InnerText = ((MsSqlServerConnection)this).Password;
					root.AppendChild(xmlDoc.CreateElement("CustomString")).InnerText = ((MsSqlServerConnection)this).CustomString;
					break;
				case DataSourceType.OracleOracle:
					root.AppendChild(xmlDoc.CreateElement("AgentName")).InnerText = ((OracleOracleConnection)this).AgentName;
					root.AppendChild(xmlDoc.CreateElement("Username")).InnerText = ((OracleOracleConnection)this).Username;
					root.AppendChild(xmlDoc.CreateElement("Password")).InnerText = ((OracleOracleConnection)this).Password;
					root.AppendChild(xmlDoc.CreateElement("CustomString")).InnerText = ((OracleOracleConnection)this).CustomString;
					break;
				default:
					// A subclass reporting any other DataSourceType cannot be serialized.
					throw new Exception("不支持其他的数据源类型！");
			}
			return root.OuterXml;
		}

		/// <summary>
		/// è§£æ serializeï¼serializeè¿åå¼çº§æµç¨
		/// </summary>
		/// <param name="xml">serializeçè¿åå¼</param>
		/// <returns>false é å xmlç¸åç±å¼å«ä¸ºDataSource</returns>
		public static DataSourceConnection Deserialize(string xml)
		{
			// A null string gives null rather than an exception; every other bad input ends in the
			// exception thrown at the bottom.
			if(xml == null)
				return null;
			System.Xml.XmlDataDocument xmlDoc = new System.Xml.XmlDataDocument();
			// With no resolver, the document cannot fetch external DTDs or entities while loading.
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.LoadXml(xml);
				// Maps each child element name of the root to its text. A repeated name makes
				// Hashtable.Add throw, a missing DataSource root fails on the null node, and a
				// non-element child fails the cast; all of these end in the wrapped exception
				// below.
				System.Collections.Hashtable tags = new System.Collections.Hashtable();
				// 'iterate through all tags and add to hashtable
				foreach(System.Xml.XmlElement field in xmlDoc.SelectSingleNode("DataSource").ChildNodes)
					tags.Add(field.Name, field.InnerText);
				// Choose data source type
				switch((DataSourceType)Enum.Parse(typeof(DataSourceType), tags["DataSourceType"] as string))
				{
					case DataSourceType.MsAccess:
						// Fields absent from the XML arrive as null, because the Hashtable indexer
						// returns null for unknown keys. A missing DataSourceType or
						// ConnectionType instead makes Enum.Parse throw.
						return new MsAccessConnection((ConnectionType)Enum.Parse(typeof(ConnectionType), tags["ConnectionType"] as string),
							tags["Filename"] as string,
							tags["Username"] as string,
							tags["Password"] as string,
							tags["CustomString"] as string);
					case DataSourceType.MsSqlServer:
						return new MsSqlServerConnection((ConnectionType)Enum.Parse(typeof(ConnectionType), tags["ConnectionType"] as string),
							tags["ServerName"] as string,
							tags["DatabaseName"] as string,
							tags["LoginName"] as string,
							tags["Password"] as string,
							tags["CustomString"] as string);
					case DataSourceType.OracleOracle:
						return new OracleOracleConnection((ConnectionType)Enum.Parse(typeof(ConnectionType), tags["ConnectionType"] as string),
							tags["AgentName"] as string,
							tags["Username"] as string,
							tags["Password"] as string,
							tags["CustomString"] as string);
					default:
						// Has no message because the catch below wraps it in the general format
						// error.
						throw new Exception();
				}
			}
			catch(Exception e)
			{
				// Every parse failure, including an unsupported type, is rethrown as one exception
				// carrying the original as InnerException.
				throw new Exception("不支持的标记，或者xml格式不正确！", e);
			}
		}		
		#endregion
	}

	/// <summary>
	/// è¿æ¥æ¹å¼ç±»
	/// </summary>
	public class MsSqlServerConnection : DataSourceConnection
	{
		// Fields
		private string m_ServerName;
		private string m_DatabaseName;
		private string m_LoginName;
		private string m_Password;
		private string m_CustomString;
		/// <summary>
		/// è·åæå¡å¨å
		/// </summary>
		public string ServerName
		{
			get
			{
				return m_ServerName;
			}
		}
		/// <summary>
		/// è·åæ°æ®åºå
		/// </summary>
		public string DatabaseName
		{
			get
			{
				return m_DatabaseName;
			}
		}
		/// <summary>
		/// è·åç®¡çå¡«å
		/// </summary>
		public string LoginName
		{
			get
			{
				return m_LoginName;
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
		/// è·åèªå®ä¹æ¯å¦è¿æ¥éè¿¡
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
				return DataSourceType.MsSqlServer;
			}
		}
		/// <summary>
		/// è·åå½åæååè¿æ¥çæ°æ®åºè¿æ¥å­ç¬¦ä¸²
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				// A non-empty CustomString overrides everything else, whatever the ConnectionType.
				if(CustomString!=null && CustomString.Length!=0)
					return m_CustomString;

				switch(this.ConnectionType)
				{
					case ConnectionType.Odbc:
						// An empty or null LoginName selects Windows integrated authentication;
						// otherwise the login and password go into the string. For example,
						// SqlClient with server srv, database db and no login yields Data
						// Source=srv; Integrated Security=SSPI; Initial Catalog=db;.
						if(LoginName == null || LoginName.Length == 0)
							return string.Format("Driver=SQL Server; Server={0}; Trusted_Connection=yes; Database={1};",
												ServerName, DatabaseName);
						else
							return string.Format("Driver=SQL Server; Server={0}; Database={1}; Uid={2}; Pwd={3};",
												ServerName, DatabaseName, LoginName, Password);
						
					case ConnectionType.OleDb:
						if(LoginName == null || LoginName.Length == 0)
							return string.Format("Provider=SQLOLEDB; Data Source={0}; Integrated Security=SSPI; Initial Catalog={1};",
												ServerName, DatabaseName);
						else
							return string.Format("Provider=SQLOLEDB; Data Source={0}; Initial Catalog={1}; User ID={2}; Password={3};",
												ServerName, DatabaseName, LoginName, m_Password);
						
					case ConnectionType.SqlClient:
						if(LoginName == null || LoginName.Length == 0)
							return string.Format("Data Source={0}; Integrated Security=SSPI; Initial Catalog={1};",
												ServerName, DatabaseName);
						else
							return string.Format("Data Source={0}; Initial Catalog={1}; User ID={2}; Password={3};",
												ServerName, DatabaseName, LoginName, m_Password);
				}

				// Other connection types, such as OracleClient, have no SQL Server form here and
				// give null, which IsConnectible treats as not connectible.
				return null;
			}
		}
		/// <summary>
		/// æé ä¸æ¡ Microsoft SQL-Server Database Server ç SQLConnection
		/// </summary>
		/// <param name="customString">èªå®ä¹è¿æ¥å­ç¬¦ä¸²ï¼å¯ä»¥å¿½ç¥</param>
		public MsSqlServerConnection(ConnectionType type, string serverName, string databaseName, string loginName, string password, string customString) : base(type)
		{
			// Values are stored as given; nothing is checked until ConnectionString is built.
			m_ServerName = serverName;
			m_DatabaseName = databaseName;
			m_LoginName = loginName;
			m_Password = password;
			m_CustomString = customString;
		}
	}
}
