/*
 * Wraps one ADO.NET connection, whose provider class is picked by ConnectionType at construction,
 * and runs SQL built by putting literal text for each argument into the {n} placeholders of a
 * format string. Each Execute method locks the instance and builds its command through
 * SpawnCommand, which opens the connection on demand. It then gives the command the pending
 * transaction, if any, runs it, and closes the connection in a finally block unless AutoCloseDB
 * was set false. BeginTransaction, Commit and RollBack share the m_Trans field with those methods.
 * GetSql, StringValue and DateConvert separately turn a DataRow into INSERT, UPDATE or DELETE
 * text.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace ElsaNo.DataAccess
{
	/// <summary>
    /// 数据访问助手类
	/// </summary>
	public class DataAccessAgency : IDataAccessAgency
	{
        #region 构造函数
		/// <summary>
		/// Creates the provider-specific connection but does not open it; for a ConnectionType not
		/// listed in the switch, m_Connection stays null.
		/// </summary>
		public DataAccessAgency(DataSourceConnection connection)
		{
			// By default every Execute call closes the connection when it finishes; setting
			// AutoCloseDB to false keeps it open until Close is called.
			m_AutoCloseDB = true;
			m_DataSourceType = connection.DataSourceType;
			m_ConnectionType = connection.ConnectionType;
			m_Trans = null;

			switch (this.ConnectionType)
			{
				case ConnectionType.Odbc:
					m_Connection = new System.Data.Odbc.OdbcConnection(connection.ConnectionString);
					break;
				case ConnectionType.OleDb:
					m_Connection = new System.Data.OleDb.OleDbConnection(connection.ConnectionString);
					break;
				case ConnectionType.OracleClient:
					m_Connection = new System.Data.OracleClient.OracleConnection(connection.ConnectionString);
					break;
				case ConnectionType.SqlClient:
					m_Connection = new System.Data.SqlClient.SqlConnection(connection.ConnectionString);
					break;
			}
        }
        #endregion
        #region 属性
		/// <summary>
		/// The one connection used by every call; GetConnection and BeginTransaction open it when
		/// it is not already open.
		/// </summary>
		private IDbConnection m_Connection;
		/// <summary>
		/// The pending transaction: set by BeginTransaction and cleared by Commit or RollBack. Each
		/// Execute method attaches it to its command while it is non-null.
		/// </summary>
		private IDbTransaction m_Trans;
		private DataSourceType m_DataSourceType;
		private ConnectionType m_ConnectionType;
		private bool m_AutoCloseDB;			//自动关闭连接

		public DataSourceType DataSourceType
		{
			get { return m_DataSourceType; }
		}

		public ConnectionType ConnectionType
		{
			get { return m_ConnectionType; }
		}
		public DataSourceType GetDataSourceType()
		{
			return m_DataSourceType;
		}

		/// <summary>
		/// Write-only; each Execute method reads the field in its finally block to decide whether
		/// to close.
		/// </summary>
		public bool AutoCloseDB
		{
			set { m_AutoCloseDB=value;}
		}
        #endregion
		#region 私有方法 secret function

		/// <summary>
		/// 建立并开启数据库连接
		/// </summary>
		/// <returns></returns>
		private IDbConnection GetConnection()
		{
			try
			{
				// Opens only when the state is not Open, so repeated calls reuse a connection left
				// open by a transaction or by AutoCloseDB being false.
				if (m_Connection.State != System.Data.ConnectionState.Open) m_Connection.Open();
				return m_Connection;
			}
			catch (Exception ex)
			{
				// Any failure to open is rethrown as a plain Exception, with the provider
				// exception kept as InnerException.
				throw new Exception("连接数据库失败！",ex);
			}
		}

		/// <summary>
		/// 建立Command对象
		/// </summary>
		/// <param name="cmdText">查询语句或存储过程名</param>
		/// <param name="args">参数</param>
		/// <returns></returns>
        private IDbCommand SpawnCommand(string cmdText, params object[] args)
        {
            // The connection is opened here, so even building a command needs a reachable
            // database.
            IDbCommand cmd = GetConnection().CreateCommand();            

            // For each argument, in order, cmdTexts receives the text that replaces {n}. Values
            // bound as real parameters go to paras instead, and their index in paras gives the
            // parameter name.
            ArrayList cmdTexts = new ArrayList();
            ArrayList paras = new ArrayList();
            foreach (object p in args)
            {
                // Numbers are inlined unquoted as their ToString text, for example 42 becomes 42.
                if (p is short || p is ushort || p is int || p is uint || p is long || p is ulong || p is float || p is double || p is decimal)
                {
                    cmdTexts.Add(p.ToString());
                }
                else if (p is string)
                {
                    // For an Oracle source, strings over 2000 characters are bound rather than
                    // inlined. The placeholder is a positional ? for Odbc and OleDb, or
                    // :parameterN for OracleClient, where N is the index the value gets in paras.
                    // Shorter strings are inlined in single quotes with each ' doubled, so O'Neil
                    // becomes 'O''Neil'.
                    if (this.DataSourceType == DataSourceType.OracleOracle && (p as string).Length > 2000)
                    {
                        switch (m_ConnectionType)
                        {
                            case ConnectionType.Odbc:
                                cmdTexts.Add("?");
                                break;
                            case ConnectionType.OleDb:
                                cmdTexts.Add("?");
                                break;
                            case ConnectionType.OracleClient:
                                cmdTexts.Add(":parameter" + paras.Count);
                                break;
                        }
                        paras.Add(p as string);
                    }
                    else cmdTexts.Add(string.Format("'{0}'", (p as string).Replace("'", "''")));
                }
                else if (p is System.DateTime)
                {
                    // Access takes the DateTime's default text between # marks. Oracle over
                    // OracleClient binds the value as a parameter; Oracle over other providers
                    // uses To_Date with an explicit 24-hour format. Every other source gets a
                    // quoted yyyy-MM-dd HH:mm:ss literal.
                    switch (this.DataSourceType)
                    {
                        case DataSourceType.MsAccess:
                            cmdTexts.Add(string.Format("#{0}#", p));
                            break;
                        case DataSourceType.OracleOracle:
                            if (this.ConnectionType == ConnectionType.OracleClient)
                            {
                                cmdTexts.Add(":parameter" + paras.Count);
                                paras.Add((System.Convert.ToDateTime(p)));
                            }
                            else
                                cmdTexts.Add(string.Format("To_Date('{0:yyyy-MM-dd HH:mm:ss}','YYYY-MM-DD HH24:MI:SS')", p));
                            break;
                        default:
                            // The backslashes make the colons literal ':' characters rather than
                            // the culture's time separator.
                            cmdTexts.Add(string.Format(@"'{0:yyyy-MM-dd HH\:mm\:ss}'", p));
                            break;
                    }
                }
                else if (p is byte[])
                {
                    // Oracle sources bind the array as a parameter. Other sources inline it as a
                    // hex literal, so bytes 0x0A, 0xFF become 0x0AFF.
                    switch (this.DataSourceType)
                    {
                        case DataSourceType.OracleOracle:
                            switch (m_ConnectionType)
                            {
                                case ConnectionType.Odbc:
                                    cmdTexts.Add("?");
                                    break;
                                case ConnectionType.OleDb:
                                    cmdTexts.Add("?");
                                    break;
                                case ConnectionType.OracleClient:
                                    cmdTexts.Add(":parameter" + paras.Count);
                                    break;
                            }
                            paras.Add(p as byte[]);
                            break;
                        default:
                            // Capacity is two hex digits per byte plus the two-character 0x
                            // prefix.
                            StringBuilder oResult = new StringBuilder("0x", (p as byte[]).Length * 2 + 2);
                            foreach (byte b in (p as byte[]))
                                oResult.AppendFormat("{0:X2}", b);
                            cmdTexts.Add(oResult.ToString());
                            break;
                    }
                }
                else if (p is bool)
                {
                    // Booleans are written as 1 or 0.
                    cmdTexts.Add(Convert.ToBoolean(p) ? "1" : "0");
                }
                else if (p == null || p is DBNull)
                {
                    // Null and DBNull both become the unquoted keyword null. Any type not matched
                    // above, such as Guid or char, falls through to the throw.
                    cmdTexts.Add("null");
                }
                else throw new Exception("不支持的参数数据类型！");
            }

            // With no arguments the text is used as-is, so single braces in it are kept. With
            // arguments, string.Format replaces placeholders by position: "id={0} AND name={1}"
            // with (5, "a") gives id=5 AND name='a'. Literal braces must then be doubled, and a
            // placeholder index past the argument count throws FormatException.
            if (cmdTexts.Count == 0)
            {
                cmd.CommandText = cmdText;
            }
            else
            {
                cmd.CommandText = string.Format(cmdText, (cmdTexts.ToArray(typeof(string))) as string[]);
            }

            // Parameters are added in the order their placeholders were written. Odbc and OleDb
            // match ? by position, so that order matters; OracleClient matches the :parameterN
            // names.
            for (int i = 0; i < paras.Count; i++)
            {
                switch (m_ConnectionType)
                {
                    case ConnectionType.Odbc:
                        (cmd as System.Data.Odbc.OdbcCommand).Parameters.AddWithValue("parameter" + i, paras[i]);
                        break;
                    case ConnectionType.OleDb:
                        (cmd as System.Data.OleDb.OleDbCommand).Parameters.AddWithValue("parameter" + i, paras[i]);
                        break;
                    case ConnectionType.OracleClient:
                        (cmd as System.Data.OracleClient.OracleCommand).Parameters.Add("parameter" + i, paras[i]);
                        // Parameters[i] is the parameter just added, because each loop pass adds
                        // exactly one; bound strings get the LongVarChar type.
                        if (paras[i] is string)
                            (cmd as System.Data.OracleClient.OracleCommand).Parameters[i].OracleType = System.Data.OracleClient.OracleType.LongVarChar;
                        break;
                }
            }
            return cmd;
        }

        #endregion
        #region 查询语句
        /// <summary>
		/// 得到操作错误时的sql语句
		/// </summary>
		public string ErrorSqlMsg
		{
			// The command text of the last failed ExecuteTable or ExecuteNonQuery call. It is not
			// cleared on success, and the other Execute methods put the text in their exception
			// message instead.
			get { return m_ErrorSqlMsg; }
		}
		private string m_ErrorSqlMsg = string.Empty;

		/// <summary>
		/// 执行查询语句
		/// </summary>
		/// <param name="cmdText">Sql语句或存储过程的名字</param>
		/// <param name="args">语句中的{为占位符}参数</param>
		/// <returns>查询结果集</returns>
		public DataTable ExecuteTable(string cmdText, params object[] args)
		{
            // Locking the instance makes callers that share this object take turns with the single
            // connection and the m_Trans field.
            lock (this)
            {
                IDbCommand cmd = SpawnCommand(cmdText, args);
                if (cmd == null) throw new Exception("生成数据库连接失败。");
                // Commands only take part in a transaction when BeginTransaction has set m_Trans
                // beforehand.
                if (m_Trans != null) cmd.Transaction = m_Trans;

                DataTable dt = new DataTable();
                try
                {
                    switch (this.ConnectionType)
                    {
                        case ConnectionType.Odbc:
                            // The adapter fills dt through the connection SpawnCommand has already
                            // opened.
                            new System.Data.Odbc.OdbcDataAdapter(cmd as System.Data.Odbc.OdbcCommand).Fill(dt);
                            break;
                        case ConnectionType.OleDb:
                            new System.Data.OleDb.OleDbDataAdapter(cmd as System.Data.OleDb.OleDbCommand).Fill(dt);
                            break;
                        case ConnectionType.OracleClient:
                            new System.Data.OracleClient.OracleDataAdapter(cmd as System.Data.OracleClient.OracleCommand).Fill(dt);
                            break;
                        case ConnectionType.SqlClient:
                            new System.Data.SqlClient.SqlDataAdapter(cmd as System.Data.SqlClient.SqlCommand).Fill(dt);
                            break;
                        default:
                            throw new Exception("不支持的数据库连接类型！");
                    }
                }
                catch (Exception ex)
                {
                    // Stores the failing SQL text before rethrowing, so a caller can read it from
                    // ErrorSqlMsg.
                    m_ErrorSqlMsg = cmd.CommandText;
                    throw new Exception("数据查询失败！", ex);
                }
                finally
                {
                    // Runs on both success and failure, so with the default AutoCloseDB the
                    // connection is closed after every query.
                    if (m_AutoCloseDB) Close();
                }
                return dt;
            }
		}

		/// <summary>
		/// 执行查询语句，返回包含当前结果集架构(结果集中列的集合的类型)数据
		/// </summary>
		/// <param name="cmdText"></param>
		/// <param name="args">语句中的参数</param>
		/// <returns></returns>
		public DataTable ExecuteSchema(string cmdText, params object[] args)
		{
            // Loads only the column schema, with no rows. The DataTable that FillSchema returns is
            // returned from inside the try, and the finally block still runs before the caller
            // gets it.
            lock (this)
            {
                IDbCommand cmd = SpawnCommand(cmdText, args);
                if (cmd == null) throw new Exception("生成数据库连接失败！");
                if (m_Trans != null) cmd.Transaction = m_Trans;

                DataTable dt = new DataTable();
                try
                {
                    switch (this.ConnectionType)
                    {
                        case ConnectionType.Odbc:
                            return new System.Data.Odbc.OdbcDataAdapter(cmd as System.Data.Odbc.OdbcCommand).FillSchema(dt, SchemaType.Mapped);
                        case ConnectionType.OleDb:
                            return new System.Data.OleDb.OleDbDataAdapter(cmd as System.Data.OleDb.OleDbCommand).FillSchema(dt, SchemaType.Mapped);
                        case ConnectionType.OracleClient:
                            return new System.Data.OracleClient.OracleDataAdapter(cmd as System.Data.OracleClient.OracleCommand).FillSchema(dt, SchemaType.Mapped);
                        case ConnectionType.SqlClient:
                            return new System.Data.SqlClient.SqlDataAdapter(cmd as System.Data.SqlClient.SqlCommand).FillSchema(dt, SchemaType.Mapped);
                        default: throw new Exception("不支持的数据库连接类型！");
                    }
                }
                catch (Exception ex)
                {
                    // Unlike ExecuteTable, the failing SQL goes into the exception message, and
                    // ErrorSqlMsg is left unchanged.
                    throw new Exception("数据查询失败！数据查询语句为：" + cmd.CommandText, ex);
                }
                finally
                {
                    if (m_AutoCloseDB) Close();
                }
            }
		}

		/// <summary>
		/// 执行查询语句
		/// </summary>
		/// <param name="cmdText">Sql语句或存储过程的名字</param>
		/// <param name="args">语句中的参数</param>
		/// <returns>查询结果集的第一行</returns>
		public DataRow ExecuteRow(string cmdText, params object[] args)
		{
            // ExecuteTable takes the same lock again on the same thread, which Monitor allows.
            // Only the first row is returned, and further rows are dropped.
            lock (this)
            {
                DataTable dt = ExecuteTable(cmdText, args);
                try
                {
                    // An empty result makes Rows[0] throw IndexOutOfRangeException, which is
                    // rewrapped below.
                    return dt.Rows[0];
                }
                catch (Exception ex)
                {
                    throw new Exception("查询返回的结果集中不存在相应的行！", ex);
                }
                finally
                {
                    if (m_AutoCloseDB) Close();
                }
            }
		}

		/// <summary>
		/// 执行查询
		/// </summary>
		/// <param name="cmdText">Sql语句或存储过程的名字</param>
		/// <param name="args">语句中的参数</param>
		/// <returns>单一值</returns>
		public object ExecuteScalar(string cmdText, params object[] args)
		{
            lock (this)
            {
                IDbCommand cmd = SpawnCommand(cmdText, args);
                if (cmd == null) throw new Exception("生成数据库连接失败！");
                if (m_Trans != null) cmd.Transaction = m_Trans;

                try
                {
                    // Returns the first column of the first row: null when there are no rows, and
                    // DBNull when that value is database null.
                    return cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    throw new Exception("数据查询失败！数据查询语句为：" + cmd.CommandText, ex);
                }
                finally
                {
                    if (m_AutoCloseDB) Close();
                }
            }
		}

		/// <summary>
		/// 执行查询语句，返回表中第一行第一列的整数值
		/// </summary>
		/// <param name="cmdText">Sql语句或存储过程的名字</param>
		/// <param name="args">语句中的参数</param>
		/// <returns>表中第一行第一列的整数值</returns>
		public int ExecuteInterger(string cmdText, params object[] args)
		{
            // The result of ExecuteScalar is converted with Convert.ToInt32.
            lock (this)
            {
                object result = ExecuteScalar(cmdText, args);
                try
                {
                    // Null converts to 0, and a decimal is rounded, so 12.6 gives 13. DBNull or
                    // non-numeric text throws, and the error is wrapped with the value's text.
                    return Convert.ToInt32(result);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("数值转换失败！将result对象（{0}）转换为数字型失败！", result.ToString()), ex);
                }
                finally
                {
                    if (m_AutoCloseDB) Close();
                }
            }
		}

		/// <summary>
		/// 执行非查询语句
		/// </summary>
		/// <param name="cmdText">Sql语句或存储过程的名字</param>
		/// <param name="args">语句中的参数</param>
		/// <returns>影响的行数</returns>
		public int ExecuteNonQuery(string cmdText, params object[] args)
		{
            lock (this)
            {
                IDbCommand cmd = SpawnCommand(cmdText, args);
                if (cmd == null) throw new Exception("生成数据库连接失败！");
                if (m_Trans != null) cmd.Transaction = m_Trans;

                try
                {
                    // Returns the affected-row count as reported by the provider.
                    return cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    m_ErrorSqlMsg = cmd.CommandText;
                    throw new Exception("数据查询失败！", ex);
                }
                finally
                {
                    if (m_AutoCloseDB) Close();
                }
            }
		}

		/// <summary>
		/// 关闭数据库连接
		/// </summary>
		public void Close()
		{
			// Only closes the connection and keeps the object, so the next GetConnection call
			// reopens it; m_Trans is not touched.
			if (m_Connection != null) m_Connection.Close();
        }
        #endregion
        #region 事务
        /// <summary>
		/// 启动数据库的本地事务
		/// </summary>
		public void BeginTransaction()
		{
			// Opens the connection directly rather than through GetConnection.
			try
			{
				if (m_Connection.State != System.Data.ConnectionState.Open) m_Connection.Open();
				// Starts a transaction only when none is pending, so a second BeginTransaction
				// before Commit or RollBack keeps the existing one.
				if (m_Trans == null) m_Trans = m_Connection.BeginTransaction();
			}
			catch (Exception ex)
			{
				// Clears the field so a failed start leaves no half-set transaction for the
				// Execute methods to attach.
				m_Trans = null;
				throw new Exception("启动数据库事务失败！", ex);
			}
		}

		/// <summary>
		/// 提交数据库事务
		/// </summary>
		public void Commit()
		{
			// Does nothing when no transaction is pending.
			try
			{
				if (m_Trans != null) m_Trans.Commit();
			}
			catch (Exception ex)
			{
				throw new Exception("提交数据库事务失败！", ex);
			}
			finally
			{
				// Cleared whether the commit succeeds or throws, so the next BeginTransaction
				// always starts a new transaction.
				m_Trans = null;
			}
		}

		/// <summary>
		/// 回滚数据库事务
		/// </summary>
		public void RollBack()
		{
			try
			{
				// Same pattern as Commit: no effect without a pending transaction, and m_Trans is
				// cleared in finally.
				if (m_Trans != null) m_Trans.Rollback();
			}
			catch (Exception ex)
			{
				throw new Exception("回滚数据库事务失败！", ex);
			}
			finally
			{
				m_Trans = null;
			}
        }
        #endregion
        #region 生成sql语句
        /// <summary>
        /// 生成insert sql语句，生成值为""的不加进去
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetSqlInsert(DataRow dr, string tableName)
        {
            // Builds an INSERT that includes every column of the row whose value text is
            // non-empty.
            return GetSql(OperateType.ADD, dr, tableName,null,null);
        }

        /// <summary>
        /// Same INSERT, except that columns named in unchangeParaField are left out whatever their
        /// value.
        /// </summary>
        public string GetSqlInsert(DataRow dr, string tableName,List<string> unchangeParaField)
        {
            return GetSql(OperateType.ADD, dr, tableName, null, unchangeParaField);
        }

        /// <summary>
        /// 生成sql语句
        /// </summary>
        /// <param name="opType">操作类型</param>
        /// <param name="dr">数据行</param>
        /// <param name="tableName">表名</param>
        /// <param name="whereSql">如果是修改，请输入条件语句</param>
        /// <param name="unchangeParaField">不改变的字段列名，如果是修改，则不修改这些字段</param>
        /// <returns>sql语句</returns>
        public string GetSql(OperateType opType, DataRow dr, string tableName, string whereSql, List<string> unchangeParaField)
		{
			// Appending "" turns null into "", so a null or an empty table name both throw.
			if(tableName+""=="")
			{
				throw new Exception("表名为空!");
			}
			StringBuilder sbr=new StringBuilder();
			try
			{
				// Skipped columns are left out of the INSERT entirely. For a row {ID=5,
				// Name=O'Neil, Note=DBNull} the result is INSERT INTO T (ID,Name)
				// VALUES(5,'O`Neil').
				if(opType==OperateType.ADD)
				{
					string V="";
					sbr=sbr.AppendFormat("INSERT INTO {0} (",tableName);
					V="VALUES(";
					for(int i=0;i<dr.Table.Columns.Count;i++)
					{
						// DBNull's ToString is "", so null columns are skipped as well as empty
						// strings.
						if(dr[i].ToString()!="")
						{
							bool flag=true;
							if (unchangeParaField != null)
							{
								foreach (string str in unchangeParaField)
									if (str.ToUpper() == dr.Table.Columns[i].ColumnName.ToUpper())
									{ flag = false; break; }
							}

							if (flag)
							{
								sbr = sbr.Append(dr.Table.Columns[i].ColumnName + ",");
								// byte[] columns get a named placeholder, :Col for Oracle and @Col
								// otherwise. The bytes are not in the returned text, so the caller
								// must bind them.
								if (dr.Table.Columns[i].DataType.FullName.ToUpper() != "SYSTEM.BYTE[]")
                                { V+=this.StringValue(dr[i].ToString(), dr.Table.Columns[i].DataType) + ","; }
								else
									V += (m_DataSourceType == DataSourceType.OracleOracle ? ":" : "@") + dr.Table.Columns[i].ColumnName + ",";
							}
						}
					}
					// Cuts the trailing comma from both the column list and the value list before
					// closing them.
					sbr=new StringBuilder(sbr.ToString().Substring(0,sbr.Length-1));
					V =V.Substring(0,V.Length-1);
					sbr=sbr.Append(") ");
					V += ") ";
					sbr=sbr.Append(V);
				}
				else if(opType==OperateType.DELETE)
				{
					// DELETE uses neither dr nor unchangeParaField. Without whereSql no WHERE
					// clause is appended.
					sbr = sbr.AppendFormat("DELETE FROM {0}", tableName);
					if(!string.IsNullOrEmpty(whereSql))
					{
						sbr=sbr.Append(" WHERE "+whereSql);
					}
				}
				else if(opType==OperateType.UPDATE)	//如果是修改，那么Where语句必须有
				{
					// Unlike ADD, every column not excluded is written, including null ones.
					// {ID=5, Name=A} with ID excluded and whereSql "ID=5" gives UPDATE T SET
					// Name='A' WHERE ID=5.
					sbr = sbr.AppendFormat("UPDATE {0} SET ", tableName);
					for (int i = 0; i < dr.Table.Columns.Count; i++)
					{						
							bool flag=true;
							if (unchangeParaField != null)
							{
								foreach (string str in unchangeParaField)
									if (str.ToUpper() == dr.Table.Columns[i].ColumnName.ToUpper())
									{
										flag = false; break;
									}
							}

							if (flag)
							{
								// Order of checks: a non-null byte[] becomes a named placeholder,
								// another non-null value goes through StringValue, and DBNull
								// becomes =NULL.
								if (!dr.IsNull(i) && dr.Table.Columns[i].DataType == typeof(byte[]))
									 sbr = sbr.Append(dr.Table.Columns[i].ColumnName + "=" + (m_DataSourceType == DataSourceType.OracleOracle ? ":" : "@") + dr.Table.Columns[i].ColumnName + ",");
								else if (!dr.IsNull(i))
									 sbr = sbr.Append(dr.Table.Columns[i].ColumnName + "=" + this.StringValue(dr[i].ToString(), dr.Table.Columns[i].DataType) + ",");
								else
									 sbr = sbr.Append(dr.Table.Columns[i].ColumnName + "=NULL,");
							}
						
					}
					sbr=new StringBuilder(sbr.ToString().Substring(0,sbr.Length-1));
					if(!string.IsNullOrEmpty(whereSql))
					{
						sbr=sbr.Append(" WHERE "+whereSql);
					}
				}
				else
				{
					throw new Exception("不支持的操作类型！");
				}
				return sbr.ToString();
			}
			catch(Exception ex)
			{
				// Rethrows with the message only, so the original exception type and its
				// InnerException are not carried along.
				throw new Exception(ex.Message);
			}
        }

        /// <summary>
        /// 该字符串包含单引号类似”...'...“时,请调用本函数
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string StringValue(string Value, Type type)
		{
			// Picks the literal form from the column type's full name, compared in upper case.
			string T=type.FullName.ToUpper();
			switch (T)
			{
				case "SYSTEM.DATETIME": return this.DateConvert(Value);
				// Strings are quoted with each ' replaced by a backtick, not doubled as in
				// SpawnCommand.
				case "SYSTEM.STRING": return "'" + Value.Replace("'","`") +"'";

				// Empty for byte[], because GetSql writes a placeholder for those columns instead.
				// Numbers and any other unlisted type return the raw text unchanged.
				case "SYSTEM.BYTE[]": return "";//数组由 INSERT和UPDATE中单独处理
				case "SYSTEM.BOOLEAN": return Convert.ToBoolean(Value) ? "1" : "0";
				case "SYSTEM.GUID": return "'" + Value + "'";
			    default: return Value;
			}			
		}

		/// <summary>
		/// SQL Server and Access wrap the incoming text unchanged in quotes or # marks. Oracle
		/// parses it with Convert.ToDateTime and emits to_date with a fixed 24-hour format. Any
		/// other source type returns an empty string.
		/// </summary>
		public  string DateConvert(string ConvertDate)
		{
			string DateForm="";

			switch (m_DataSourceType)
			{
				case DataSourceType.MsSqlServer:
					DateForm="'"+ConvertDate+"'";
					break;
				case DataSourceType.MsAccess:
					DateForm="#"+ConvertDate+"#";
					break;
				case DataSourceType.OracleOracle:
					DateTime t=Convert.ToDateTime(ConvertDate);
                    DateForm = "to_date('" + t.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd HH24:mi:ss')";
					break;
            }
            return DateForm;
        }
        #endregion
    }
}
