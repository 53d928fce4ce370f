namespace ElsaNo.DataAccess
{
	/// <summary>
	/// 使用 Jet OLE DB Provider 到 MsAccess 的连接。
	/// </summary>
	public class MsAccessConnection : DataSourceConnection
	{
		#region 构造函数

		/// <summary>
		/// 使用默认参数初始化
		/// </summary>
		/// <param name="filename">存储 Access 数据库文件的绝对路径.</param>
		/// <param name="username">进入 Access 数据库的用户名</param>
		/// <param name="password">进入 Access 数据库的密码</param>
		/// <param name="customString">客户自定义的连接字符串.</param>
		public MsAccessConnection(ConnectionType type,string filename, string username, string password, string customString) : base(type)
		{
			m_Filename = filename;
			m_Username = username;
			m_Password = password;
			m_CustomString = customString;
		}

		/// <summary>
		/// 使用默认参数初始化
		/// </summary>
		/// <param name="filename">存储 Access 数据库文件的绝对路径</param>
		public MsAccessConnection(ConnectionType type,string filename) : base(type)
		{
			m_Filename = filename;
			m_Username = string.Empty;
			m_Password = string.Empty;
			m_CustomString = string.Empty;
        }
        #endregion
        #region 属性
        private string m_Filename;
		private string m_Username;
		private string m_Password;
		private string m_CustomString;

		public string Filename
		{
			get { return m_Filename; }
		}

		public string Username
		{
			get { return m_Username; }
		}

		public string Password
		{
			get { return m_Password; }
		}

		public string CustomString
		{
			get { return m_CustomString; }
		}

		public override DataSourceType DataSourceType
		{
			get { return DataSourceType.MsAccess; }
		}

		public override string ConnectionString
		{
			get
			{
				if (!(CustomString == null || CustomString.Length == 0))
					return CustomString;

				switch (this.ConnectionType)
				{
					case ConnectionType.Odbc:
						return string.Format("Driver=Microsoft Access Driver (*.mdb); Dbq={0}; Uid={1}; Pwd={2};", Filename, Username, Password);
					case ConnectionType.OleDb:
						if (Password == null || Password == string.Empty)
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; User ID=admin; Password=;", Filename);
						else
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Jet OLEDB:Database Password={1};", Filename, Password);
				}
				return null;
			}
        }
        #endregion
    }
}
