/*
 * Maps rows of the Level2 table, second-level menu entries tied to a Level1 row through Level1ID,
 * and adds two joined queries across both tables. The plain methods follow one pattern: Select
 * filters on each field not at 0, empty or DateTime.MinValue, Save inserts when ID is 0 and
 * otherwise updates by ID, and Delete removes by ID. GetDisplayTable and GetDDLList ignore the
 * fields and run fixed joins through m_DAAgency.ExecuteTable rather than the DALBase helpers. All
 * SQL is formatted text, with single quotes in the name doubled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.FrameWork;
namespace TelvoNex.DataAccess
{
    /// <summary>
    /// 二级导航条表　数据访问类.
    /// </summary>
    public class Level2 : DALBase
    {
		#region 字段 -----------
        //存储ID值
		protected int m_ID = 0;
		//存储Level2Name值
		protected string m_Level2Name = string.Empty;
		//存储Level1ID值
		protected int m_Level1ID = 0;
		//存储ShowNo值
		protected int m_ShowNo = 0;
		//存储State值
		protected int m_State = 0;
		//存储EditDate值
		protected DateTime m_EditDate = DateTime.MinValue;
        #endregion
        #region 属性 -----------
        /// <summary>
        /// Constructor
        /// </summary>
        public Level2()
        {
            m_Key = "ID";
            m_TableName = "Level2";
            // The column list follows the order of Select.
            m_SelectedColumns = "ID, Level2Name, Level1ID, ShowNo, State, EditDate";
        }

		/// <summary>
		/// 存取ID值
		/// </summary>
		public virtual int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}
		/// <summary>
		/// 存取Level2Name值
		/// </summary>
		public virtual string Level2Name
		{
			get
			{
				return m_Level2Name;
			}
			set
			{
				m_Level2Name = value;
			}
		}
		/// <summary>
		/// 存取Level1ID值
		/// </summary>
		public virtual int Level1ID
		{
			get
			{
				// Links this entry to its Level1 row; 0 leaves it out of Select, so entries of one
				// menu are found by setting this alone.
				return m_Level1ID;
			}
			set
			{
				m_Level1ID = value;
			}
		}
		/// <summary>
		/// 存取ShowNo值
		/// </summary>
		public virtual int ShowNo
		{
			get
			{
				return m_ShowNo;
			}
			set
			{
				m_ShowNo = value;
			}
		}
		/// <summary>
		/// 存取State值
		/// </summary>
		public virtual int State
		{
			get
			{
				return m_State;
			}
			set
			{
				m_State = value;
			}
		}
		/// <summary>
		/// 存取EditDate值
		/// </summary>
		public virtual DateTime EditDate
		{
			get
			{
				return m_EditDate;
			}
			set
			{
				m_EditDate = value;
			}
		}
        #endregion

        /// <summary>
        /// 数据查询.
        /// </summary>
        /// <returns>数据表</returns>
		public override DataTable Select()
		{
			string strSQL ="select ID, Level2Name, Level1ID, ShowNo, State, EditDate from Level2";
			string strWhere = string.Empty;
			// Each if applies to its next statement only, so every test below runs apart from the
			// ID test.
			if ( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);
				if ( ! string.IsNullOrEmpty( m_Level2Name ) )
					strWhere += string.Format(" and Level2Name = '{0}'", m_Level2Name.Replace("'", "''"));
				// Example: Level1ID 2 and State 1 give "where 1=1 and Level1ID = 2 and State = 1",
				// shortened below to "where Level1ID = 2 and State = 1".
				if ( m_Level1ID != 0 )
					strWhere += string.Format(" and Level1ID = {0}", m_Level1ID);
				if ( m_ShowNo != 0 )
					strWhere += string.Format(" and ShowNo = {0}", m_ShowNo);
				if ( m_State != 0 )
					strWhere += string.Format(" and State = {0}", m_State);
				if ( m_EditDate != DateTime.MinValue )
					strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));
			if ( strWhere != string.Empty )
			{
				// With no criteria this block is skipped and all entries come back.
				strSQL = string.Format( "{0} where 1=1{1}", strSQL, strWhere );
				strSQL = strSQL.Replace( "where 1=1 and ", "where " );
			}
			return ExcuteTable( strSQL );
		}
        /// <summary>
        /// 更新数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Update()
		{
			// All five data columns are written, so defaults replace stored values; Level2Name
			// must be non-null for Replace.
			string strSQL = string.Format("update Level2 set Level2Name = '{0}', Level1ID = {1}, ShowNo = {2}, State = {3}, EditDate = {4}"
							, m_Level2Name.Replace("'", "''")
							, m_Level1ID.ToString()
							, m_ShowNo.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							);
			strSQL += string.Format(" where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 插入数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Insert()
		{
			// ID is left to the database and not read back into m_ID.
			string strSQL = string.Format("insert into Level2 (Level2Name, Level1ID, ShowNo, State, EditDate) values ('{0}', {1}, {2}, {3}, {4})"
							, m_Level2Name.Replace("'", "''")
							, m_Level1ID.ToString()
							, m_ShowNo.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 保存数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Save()
		{
			// As m_ID stays 0 after Insert, a second Save on the same object inserts again.
			if ( m_ID == 0 )
				return Insert();
	
			return Update();
		}
        /// <summary>
        /// 删除数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Delete()
		{
			// Deletes by ID only; false when the ID is absent.
			string strSQL = string.Format("delete from Level2 where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
		/// <summary>
		/// 取得显示列表
		/// </summary>
		public DataTable GetDisplayTable()
		{
			// An inner join, so entries whose Level1ID has no Level1 row are left out; select *
			// returns the columns of both tables, each of which has ID, State and EditDate.
			string sql = "select * from level2,level1 where level2.level1id=level1.id";
			return m_DAAgency.ExecuteTable(sql);
		}
		/// <summary>
		/// 取得下拉框绑定列表
		/// </summary>
		public DataTable GetDDLList()
		{
			// Builds the list from the text of ColDefine.ColLevel2.ID and Level2Name; if those
			// read ID and Level2Name, each row holds the Level2 ID and a label such as Menu---Item
			// from SQL Server + concatenation. Only rows whose Level1 and Level2 states are both 1
			// appear, sorted by Level1ID.
			string sql = string.Format("select Level2.{0},level1name+'---'+level2Name as {1} from level1,level2 where level2.level1id=level1.id and level1.state=1 and level2.state=1 order by level1ID"
				, ColDefine.ColLevel2.ID
				, ColDefine.ColLevel2.Level2Name);
			return m_DAAgency.ExecuteTable(sql);
		}
    }
}
