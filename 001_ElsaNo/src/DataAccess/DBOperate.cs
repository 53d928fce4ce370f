/*
 * Builds the text of INSERT, UPDATE and DELETE statements from a DataRow and a table name, writing
 * each value inline as a literal formatted for its column type and for the kind of database.
 * GetSql(dr, tableName) is a shortcut for ADD that throws on failure, and the four-argument
 * overload calls the five-argument one with an empty list of excluded fields. StringValue turns
 * each value into literal text and passes date columns to DateCovert, whose output depends on
 * m_DBType. Byte-array columns become named placeholders (":name" for OracleOracle, "@name"
 * otherwise), as do excluded fields in INSERT, so the caller must bind parameters with those
 * names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace ElsaNo.DataAccess
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataSourceType
    {
        MsAccess, MsSqlServer, OracleOracle
    };

    /// <summary>
    /// 数据操作类型 add为新增，update修改，delete删除当前行
    /// </summary>
    public enum OperateType { ADD, UPDATE, DELETE, SELECT };

	public class DBOperate
	{
        /// <summary>
        /// Decides the placeholder prefix and the date literal syntax; the constructor sets it from
        /// its argument.
        /// </summary>
        private DataSourceType m_DBType = DataSourceType.MsSqlServer;
        public DBOperate(DataSourceType dbType)
        {
            this.m_DBType = dbType;
        }

        public DataSourceType DBType
        {
            get
            {
                return this.m_DBType;
            }
            set
            {
                this.m_DBType = value;
            }
        }

        /// <summary>
        /// 根据dr生成sql语句
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetSql(DataRow dr,string tableName)
        {
            string sql = "";
            // The ref value starts empty, and ADD ignores its incoming value. A false result is
            // turned into an exception that names the table.
            if(!GetSql(OperateType.ADD,dr,tableName,ref sql))
            {
                throw new Exception("取sql语句出错! -" + tableName);
            }
            return sql;
        }

        /// <summary>
        /// 根据操作类型和数据行生成sql
        /// </summary>
        /// <param name="opType"></param>
        /// <param name="dr"></param>
        /// <param name="tableName"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public bool GetSql(OperateType opType, DataRow dr, string tableName,ref string sql)
        {
            // "".Split gives one empty entry, which matches no named column, so only byte-array
            // columns become placeholders.
            return GetSql(opType,dr,tableName,ref sql,"");
        }

        /// <summary>
        /// 根据操作类型和数据行生成sql
        /// </summary>
        /// <param name="opType"></param>
        /// <param name="dr"></param>
        /// <param name="tableName"></param>
        /// <param name="sql"></param>
        /// <param name="unchangeParaField">不修改的字段</param>
        /// <returns></returns>
        public bool GetSql(OperateType opType, DataRow dr, string tableName,
            ref string sql, string unchangeParaField)
        {
            // Appending "" makes a null table name compare equal to "", so a null name and an
            // empty name both throw before any text is built.
            if (tableName + "" == "")
            {
                throw new Exception("表名为空!");
            }

            string sqlStr = "";

            try
            {

                //如果是新增记录
                if (opType == OperateType.ADD)
                {
                    string valueStr = "";

                    sqlStr = String.Format("INSERT INTO {0} (", tableName);
                    valueStr = "VALUES(";

                    //取得不修改字段
                    string[] unchange = unchangeParaField.Split(',', '，');

                    for (int i = 0; i < dr.Table.Columns.Count; i++)
                    {
                        // Any value whose ToString is empty, including DBNull, is left out of both
                        // the column list and the value list.
                        if (dr[i].ToString() != "")
                        {
                            bool inParaField = true;
                            //检查是否属于不修改字段
                            if (unchange.Length > 0)
                            {
                                for (int j = 0; j < unchange.Length; j++)
                                {
                                    if (unchange[j].ToUpper() == dr.Table.Columns[i].ColumnName.ToUpper())
                                    {
                                        inParaField = false;
                                        break;
                                    }
                                }
                            }

                            // The column name is added before its value on every pass, so the two
                            // lists stay in the same order.
                            sqlStr += dr.Table.Columns[i].ColumnName + ",";
                            //当字段值值是二进制支付，将使用@value（Oracle为:value）的方式进行参数化
                            //如果非参数化字符过长时将导致执行失败
                            if (dr.Table.Columns[i].DataType.FullName.ToUpper() != "SYSTEM.BYTE[]" && inParaField)
                            {
                                valueStr += StringValue(dr[i].ToString(), dr.Table.Columns[i].DataType) + ",";
                            }
                            else
                            {
                                // Byte-array columns and excluded fields get a placeholder named
                                // after the column: column Pic becomes "@Pic", or ":Pic" for
                                // OracleOracle.
                                valueStr += (m_DBType == DataSourceType.OracleOracle ? ":" : "@") + dr.Table.Columns[i].ColumnName + ",";
                            }
                        }
                    }
                    //去掉最后一位逗号
                    sqlStr = sqlStr.Substring(0, sqlStr.Length - 1);
                    // Each list ends with a comma from the loop. Trimming one character turns
                    // "INSERT INTO T (A,B," into "INSERT INTO T (A,B"; adding ") " and
                    // "VALUES('x',1) " gives "INSERT INTO T (A,B) VALUES('x',1) ".
                    valueStr = valueStr.Substring(0, valueStr.Length - 1);
                    sqlStr += ") ";
                    valueStr += ") ";
                    sqlStr = sqlStr + valueStr;
                }
                else if (opType == OperateType.DELETE)
                {
                    //如果是删除
                    sqlStr = String.Format("DELETE FROM {0}", tableName);
                    // For DELETE the incoming sql is the condition without the WHERE keyword; when
                    // it is empty there is no WHERE clause and the statement covers every row.
                    if (sql + "" != "")
                    {
                        sqlStr += " WHERE " + sql;
                    }
                }
                else if (opType == OperateType.UPDATE)
                {
                    //如果是修改
                    sqlStr = String.Format("UPDATE {0} SET ", tableName);

                    for (int i = 0; i < dr.Table.Columns.Count; i++)
                    {
                        // Unlike ADD, UPDATE writes every column and does not use the excluded
                        // list. Example: Name "O'Hara", Age 5, Pic as a byte array, Memo null
                        // gives "UPDATE T SET Name='O`Hara',Age=5,Pic=@Pic,Memo=NULL".
                        if (!dr.IsNull(i))
                        {
                            sqlStr += dr.Table.Columns[i].ColumnName + "="
                                + (dr.Table.Columns[i].DataType == typeof(byte[])
                                ? (m_DBType == DataSourceType.OracleOracle ? ":" : "@") + dr.Table.Columns[i].ColumnName
                                : StringValue(dr[i].ToString(), dr.Table.Columns[i].DataType)) + ",";
                        }
                        else
                        {
                            sqlStr += dr.Table.Columns[i].ColumnName + "=NULL,";
                        }
                    }

                    //替换掉最后一个逗号
                    sqlStr = sqlStr.Substring(0, sqlStr.Length - 1);

                    //加上条件
                    if (sql + "" != "")
                    {
                        sqlStr += " WHERE " + sql;
                    }

                }
                else
                {
                    // SELECT and any other value return false and leave sql unchanged.
                    return false;
                }

                // sql is replaced only on success, so after UPDATE or DELETE the condition passed
                // in is now part of the full statement.
                sql = sqlStr;

                return true;
            }
            catch (Exception e)
            {
                // The new exception carries only the message, not the original exception type or
                // inner exception.
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// 返回根据类型过滤的Value值
        /// </summary>
        /// <param name="Value">值</param>
        /// <param name="type">字串类型</param>
        /// <returns>返回字串类型带up'(单引号)的Value。
        /// 如果{string}和{"不区分类型的"}将返回
        /// 带'(单引号)的Value,其它保持原始Value</returns>
        public string StringValue(string Value, System.Type type)
        {
            // Chooses the format by the upper-cased full type name. Any type not listed, such as a
            // number, is returned as is without quotes.
            string typestr = type.FullName.ToUpper();
            switch (typestr)
            {
                case "SYSTEM.DATETIME":
                    return DateCovert(Value);
                case "SYSTEM.STRING":
                    // Each single quote becomes a backtick, so the literal contains no quote that
                    // would end it: "O'Hara" gives "'O`Hara'".
                    return String.Format("'{0}'", Value.Replace("'", "`"));
                case "SYSTEM.BYTE[]":
                    return ""; //byte数组不做处理
                case "SYSTEM.BOOLEAN":
                    // A DataRow boolean prints as "True" or "False", and Convert.ToBoolean reads
                    // that back, giving "1" or "0".
                    return Convert.ToBoolean(Value) ? "1" : "0";
                case "SYSTEM.GUID":
                    return String.Format("'{0}'", Value);
                default:
                    return Value;
            }
        }

        /// <summary>
        /// 将时间格式转换为数据库可以接受的格式
        /// </summary>
        /// <param name="ConvertDate">需要转换的值</param>
        /// <returns>返回处理后的时间</returns>
        public string DateCovert(string ConvertDate)//将时间格式转换为数据库格式
        {
            string date = "";
            // The input is whatever text the caller passes, such as a DataRow value's ToString.
            // MsSqlServer quotes it, MsAccess wraps it in '#', and OracleOracle parses it and
            // rebuilds it as a to_date call. A database type with no case returns "".
            switch (m_DBType)
            {
                case DataSourceType.MsSqlServer:
                    date = "'" + ConvertDate + "'";
                    break;
                case DataSourceType.MsAccess:
                    date = "#" + ConvertDate + "#";
                    break;
                case DataSourceType.OracleOracle://对于Oracle数据库转换到该格式再配合使用Oracle函数
                    DateTime myDateTime = Convert.ToDateTime(ConvertDate);
                    // Parsing and then reformatting with a fixed pattern makes the text match the
                    // format mask passed to to_date, whatever the input format was.
                    date = "to_date('" + myDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd HH24:mi:ss')";
                    break;
            }
            return date;
        }
	}
}
