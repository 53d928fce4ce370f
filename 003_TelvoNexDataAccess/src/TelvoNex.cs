/*
 * Builds SQL text for five tables and runs it through a data-access agency chosen when an object
 * is constructed. DALConfig picks either a SQL Server connection or an Access file connection from
 * one app setting. It also offers thin helpers for date literals, quote escaping, queries and
 * non-query commands. DALBase adds select and delete by key, using a table name, key column and
 * column list that each subclass sets in its constructor. Each entity class holds one row's values
 * in fields: Select filters on every non-default field, Save inserts when ID is 0 and updates
 * otherwise, and Delete removes the row by ID.
 */
using System;
using System.Data;
using ElsaNo.DataAccess;
using System.Configuration;
using System.Web;
using TelvoNex.FrameWork;

namespace TelvoNex.DataAccess
{
    /// <summary>
    /// Base of every data class; each instance builds its own agency in this constructor, so
    /// creating many entity objects creates many agencies.
    /// </summary>
    public abstract class DALConfig
    {
        public DALConfig()
        {
            // A missing or empty AccessDB setting selects SQL Server; any non-empty value, even
            // "false", selects the Access file.
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings[m_AccessDBKey]))
            {
                // The connection string is read by position from the second entry (index 1) of the
                // connectionStrings collection, not by name, so that entry must exist when this
                // branch runs.
                m_DAAgency = new DataAccessAgency(
                        new MsSqlServerConnection(ConnectionType.SqlClient, "Server",
                        "DB", "User", "Pwd",
                        ConfigurationManager.ConnectionStrings[1].ConnectionString));
            }
            else
            {
                // The path is AppDomainAppPath followed directly by Data\TelvoNex.mdb, with no
                // separator added here, so the database file sits in a Data folder under the
                // application root.
                m_DAAgency = new DataAccessAgency(
                            new MsAccessConnection(ConnectionType.Odbc, HttpRuntime.AppDomainAppPath + @"Data\TelvoNex.mdb"));
            }
        }
        /// <summary>
        /// Assigned once by the constructor; the helpers below and the entity methods that call it
        /// directly all share this one agency.
        /// </summary>
        protected IDataAccessAgency m_DAAgency;

        /// <summary>
        /// Instance field initializers run before the constructor body, so this key is already set
        /// when the constructor reads the setting.
        /// </summary>
        private readonly string m_AccessDBKey = "AccessDB";

        #region Utils....
        /// <summary>
        /// date string conver
        /// </summary>
        protected string DateConvert(DateTime time)
        {
            // The time is first turned into text by the default DateTime.ToString of the current
            // culture, then handed to the agency; callers place the result unquoted in SQL, so the
            // agency's output stands as the whole literal.
            return m_DAAgency.DateConvert(time.ToString());
        }

        /// <summary>
        /// escape a value to be placed inside a quoted sql literal
        /// </summary>
        protected static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit between quotes in SQL, e.g. it's
            // becomes it''s; null stays null, and string.Format then writes it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// query info and return a table obj
        /// </summary>
        /// <param name="sql">select sql</param>
        /// <returns>a table obj</returns>
        protected DataTable ExcuteTable(string sql)
        {
            // Thin wrapper so subclasses can query without touching the agency field; the SQL is
            // passed on unchanged.
            return m_DAAgency.ExecuteTable(sql);
        }

        /// <summary>
        /// to insert/delete/update records
        /// </summary>
        /// <param name="sql">sql</param>
        /// <returns>recs count</returns>
        protected int ExecuteNonQuery(string sql)
        {
            // Returns the affected-row count from the agency; the entity methods treat exactly 1
            // as success.
            return m_DAAgency.ExecuteNonQuery(sql);
        }
        #endregion
    }

    /// <summary>
    /// Subclasses must set m_TableName, m_Key and m_SelectedColumns in their constructors; the
    /// shared methods below format these straight into SQL, and any left null become empty names in
    /// the statement.
    /// </summary>
    public abstract class DALBase : DALConfig
    {
        protected string m_TableName;
        protected string m_Key;

        /// <summary>
        /// Comma-separated column list used by SelectFromWhere and by both key-based Select
        /// overloads.
        /// </summary>
        protected string m_SelectedColumns;
        
        #region Ctrl...    
        /// <summary>
        /// Does nothing itself; the DALConfig constructor has already run and created the agency.
        /// </summary>
        public DALBase()
        {
        }

        public string TableName
        {
            get { return m_TableName; }
        }

        public string Key
        {
            get { return m_Key; }
        }
        #endregion        

        #region DB Operation...

        /// <summary>
        /// These defaults report failure or no data; all five entity classes here override each of
        /// them.
        /// </summary>
        public virtual bool Save()
        {
            return false;
        }

        public virtual bool Insert()
        {
            return false;
        }

        public virtual bool Update()
        {
            return false;
        }

        public virtual DataTable Select()
        {
            return null;
        }

        public virtual bool Delete()
        {
            return false;
        }

        /// <summary>
        /// Where and order-by clauses are added only when their text is non-empty, and both are raw
        /// SQL fragments placed as-is; e.g. on Settings, ("KeyFlag='x'", "ID desc") gives select
        /// ID, KeyFlag, Contents from Settings where KeyFlag='x' order by ID desc.
        /// </summary>
        public DataTable SelectFromWhere(string strWhere, string strOrderBy)
        {
            string sql = string.Format("select {0} from {1}",
                m_SelectedColumns, m_TableName);

            if (!string.IsNullOrEmpty(strWhere))
            {
                sql = string.Format("{0} where {1}", sql, strWhere);
            }

            if (!string.IsNullOrEmpty(strOrderBy))
            {
                sql = string.Format("{0} order by {1}", sql, strOrderBy);
            }

            return ExcuteTable(sql);
        }

        /// <summary>
        /// A null or empty key deletes nothing. Otherwise the key is quoted and escaped, and the
        /// result is true only when exactly one row went, so both an unknown key and a key matching
        /// several rows give false.
        /// </summary>
        public bool Delete(string keyID)
        {
            if (string.IsNullOrEmpty(keyID)) return false;

            return ExecuteNonQuery(string.Format("delete from {0} where {1}='{2}'",
                m_TableName, m_Key, SqlText(keyID))) == 1;

        }

        /// <summary>
        /// ID 0 is taken to mean no record, in line with the entity classes, where 0 marks a row
        /// not yet saved; nothing is sent to the database.
        /// </summary>
        public bool Delete(int keyID)
        {
            if (keyID == 0) return false;
            return ExecuteNonQuery(string.Format("delete from {0} where {1}={2}",
                m_TableName, m_Key, keyID)) == 1;
        }

        /// <summary>
        /// Returns the first row when several match and null when none do; a key of 0 returns null
        /// without a query.
        /// </summary>
        public DataRow Select(int key)
        {
            if (key == 0) return null;

            DataTable dt = ExcuteTable(string.Format(
                "select {0} from {1} where {2} = {3}",
                m_SelectedColumns, m_TableName, m_Key, key));

            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// Same as the integer overload, but the key is compared as a quoted, escaped string
        /// literal; null or empty returns null without a query.
        /// </summary>
        public DataRow Select(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;

            DataTable dt = ExcuteTable(string.Format(
                "select {0} from {1} where {2} = '{3}'",
                m_SelectedColumns, m_TableName, m_Key, SqlText(key)));

            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
        #endregion
    }

    /// <summary>
    /// Maps the Articals table and adds queries that join in the author's user name and both
    /// category level names.
    /// </summary>
    public class Articals : DALBase
    {        
        #region DB operation...
        /// <summary>
        /// m_SqlSelectExtend already holds the from and where clauses, so only select is put in
        /// front; it has no State filter, so articles in every state come back.
        /// </summary>
        public DataTable SelectEx()
        {
            string sqlSelect = string.Format("select {0} ", m_SqlSelectExtend);
            return m_DAAgency.ExecuteTable(sqlSelect);
        }

        public DataRow SelectEx(int key)
        {
            // Adds an extra and-condition, which works because the extended text ends inside its
            // where clause.
            string sqlSelect = string.Format("select {0} and articals.ID={1}",m_SqlSelectExtend, key);
            DataTable dt = m_DAAgency.ExecuteTable(sqlSelect);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <param name="counts">display count</param>
        public DataTable SelectAdvance(int counts, int level1ID, int level2ID,
            string titleStr, string contentStr, string orderStr)
        {
            string sqlSelect;

            // A count of 0 means no top limit.
            if (counts == 0)
            {
                sqlSelect = "select " + m_SqlSelectShow;
            }
            else
            {
                // Places top N before the column text; e.g. counts 5, level1ID 2, titleStr "news"
                // and orderStr "articals.EditDate desc" give select top 5 <show text> and
                // Level1.ID=2 and Articals.title like '%news%' order by articals.EditDate desc.
                sqlSelect = string.Format("select top {1} {0} ", m_SqlSelectShow, counts);
            }

            //取一级类型文章
            if (level1ID != 0) sqlSelect += " and Level1.ID=" + level1ID.ToString();

            // Each nonzero category ID adds another and-condition; 0 means no filter on that
            // level.
            if (level2ID != 0) sqlSelect += " and Level2.ID=" + level2ID.ToString();

            // Text filters wrap the escaped value in % wildcards, so they match anywhere in the
            // field.
            if (!string.IsNullOrEmpty(contentStr))
            {
                sqlSelect += string.Format(" and Articals.contents like '%{0}%'", SqlText(contentStr));
            }

            if (!string.IsNullOrEmpty(titleStr))
            {
                sqlSelect += string.Format(" and Articals.title like '%{0}%'", SqlText(titleStr));
            }

            // orderStr goes in raw and must come last, because every condition above extends the
            // where clause.
            if (!string.IsNullOrEmpty(orderStr))
            {
                sqlSelect += " order by " + orderStr;
            }

            return m_DAAgency.ExecuteTable(sqlSelect);
        }

        /// <summary>
        /// Unlike SelectAdvance, counts always goes into top here; 0 is not read as unlimited.
        /// </summary>
        public DataTable SelectImgAdvance(int counts, int level1ID, int level2ID)
        {
            string sqlSelect = string.Format("select top {1} {0} ", m_SqlSelectShow, counts);
            // Keeps only rows with a non-empty ImageUrl, on top of the State=1 filter in the base
            // text.
            sqlSelect += " and Articals.ImageUrl <> ''"; 

            //取一级类型文章
            if (level1ID != 0) sqlSelect += " and Level1.ID=" + level1ID.ToString();

            if (level2ID != 0) sqlSelect += " and Level2.ID=" + level2ID.ToString();

            // Newest edits come first.
            sqlSelect += " order by articals.EditDate desc";

            return m_DAAgency.ExecuteTable(sqlSelect);
        }

        /// <summary>
        /// The increment is done by the database from its stored value, not from the m_Hits field;
        /// the affected-row count is ignored, so an unknown ID changes nothing and reports nothing.
        /// </summary>
        public void IncreaseHits(int articalID)
        {
            string strSql = string.Format("update articals set hits=hits+1 where id={0}",
                articalID);

            m_DAAgency.ExecuteNonQuery(strSql);
        } 
        #endregion

        #region  properties and ctrls         
        /// <summary>
        /// Text that follows select: the four tables are joined in the where clause and only
        /// State=1 articles are kept, so callers add further conditions starting with and.
        /// </summary>
        private string m_SqlSelectShow =

            " articals.*,level2.level2name, Users.UserName ,Level1.Level1Name ,level2.Level1ID \r\n" +
            "from articals,users,level2,level1  \r\n" +
            "where articals.userid=users.id and articals.level2id=level2.id and \r\n" +
            "level2.level1id=level1.id and articals.State=1";
        

        /// <summary>
        /// The same join without the State filter; used only by the SelectEx overloads.
        /// </summary>
        private string m_SqlSelectExtend =
            " articals.*,level2.level2name, Users.UserName ,Level1.Level1Name ,level2.Level1ID \r\n" +
            "from articals,users,level2,level1  \r\n" +
            "where articals.userid=users.id and articals.level2id=level2.id and \r\n" +
            "level2.level1id=level1.id";


        /// <summary>
        /// Values of one row. To Select, 0, empty and DateTime.MinValue mean unset, and such fields
        /// are skipped as filters.
        /// </summary>
        protected int m_ID = 0;
        protected string m_Title = string.Empty;
        protected string m_Contents = string.Empty;
        protected int m_Level2ID = 0;
        protected string m_ImageUrl = string.Empty;
        protected int m_Hits = 0;
        /// <summary>
        /// MinValue marks no date; Select skips it, but Insert and Update still send it through
        /// DateConvert.
        /// </summary>
        protected DateTime m_EditDate = DateTime.MinValue;
        protected int m_UserID = 0;
        protected int m_State = 0;
        #endregion

        #region Contructors...
        /// <summary>
        /// Supplies the table, key and column names that the DALBase methods format into SQL.
        /// </summary>
        public Articals()
        {
            m_Key = "ID";
            m_TableName = "Articals";
            m_SelectedColumns = "ID, Title, Contents, Level2ID, ImageUrl, Hits, EditDate, UserID, State";
        }
        #endregion

        #region corresponding table properties...
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public virtual string Contents
        {
            get { return m_Contents; }
            set { m_Contents = value; }
        }

        public virtual int Level2ID
        {
            get { return m_Level2ID; }
            set { m_Level2ID = value; }
        }

        public virtual string ImageUrl
        {
            get { return m_ImageUrl; }
            set { m_ImageUrl = value; }
        }

        public virtual int Hits
        {
            get { return m_Hits; }
            set { m_Hits = value; }
        }

        public virtual DateTime EditDate
        {
            get { return m_EditDate; }
            set { m_EditDate = value; }
        }

        public virtual int UserID
        {
            get { return m_UserID; }
            set { m_UserID = value; }
        }

        public virtual int State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        #endregion

        #region DB operation
		/// <summary>
		/// Query by example: each field holding a non-default value adds an equality test. With no
		/// field set, every row comes back, and a value of 0 or empty can never be searched for.
		/// </summary>
		public override DataTable Select()
		{
			string strSQL = @"select ID, Title, Contents, Level2ID, ImageUrl, Hits, EditDate, UserID, State from Articals";
			string strWhere = string.Empty;

			if( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);

			if(!string.IsNullOrEmpty(m_Title))
				strWhere += string.Format(" and Title = '{0}'", SqlText(m_Title));

			if(!string.IsNullOrEmpty(m_Contents))
				strWhere += string.Format(" and Contents = '{0}'", SqlText(m_Contents));

			if( m_Level2ID != 0 )
				strWhere += string.Format(" and Level2ID = {0}", m_Level2ID);

			if(!string.IsNullOrEmpty(m_ImageUrl))
				strWhere += string.Format(" and ImageUrl = '{0}'", SqlText(m_ImageUrl));

			if( m_Hits != 0 )
				strWhere += string.Format(" and Hits = {0}", m_Hits);

			if( m_EditDate != DateTime.MinValue )
				strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));

			if( m_UserID != 0 )
				strWhere += string.Format(" and UserID = {0}", m_UserID);

			if( m_State != 0 )
				strWhere += string.Format(" and State = {0}", m_State);

			// Conditions all start with " and ", so they are put after where 1=1 and the leading
			// "1=1 and " is then removed; e.g. ID 7 and State 1 give ... from Articals where ID =
			// 7 and State = 1.
			if( strWhere != string.Empty )
			{
				strSQL = string.Format("{0} where 1=1{1}", strSQL, strWhere);
				strSQL = strSQL.Replace("where 1=1 and ", "where ");
			}

			return ExcuteTable(strSQL);
		}

		/// <summary>
		/// Every column is set from the fields, whatever their values, so fields still at their
		/// defaults overwrite the stored data.
		/// </summary>
		public override bool Update()
		{
			string strSQL = string.Format(
				@"update Articals set Title = '{0}', Contents = '{1}', Level2ID = {2}, ImageUrl = '{3}', Hits = {4}, EditDate = {5}, UserID = {6}, State = {7}",
					SqlText(m_Title), SqlText(m_Contents), m_Level2ID.ToString(), SqlText(m_ImageUrl), m_Hits.ToString(), DateConvert(m_EditDate), m_UserID.ToString(), m_State.ToString());

            // Matches by m_ID; the result is true only when exactly one row changed. Save never
            // sends ID 0 here.
            strSQL += string.Format(" where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}

		/// <summary>
		/// ID is not in the column list and m_ID is not set after the insert, so calling Save again
		/// on the same object inserts another row.
		/// </summary>
		public override bool Insert()
		{
			string strSQL = string.Format(
@"insert into Articals (Title, Contents, Level2ID, ImageUrl, Hits, EditDate, UserID, State) values ('{0}', '{1}', {2}, '{3}', {4}, {5}, {6}, {7})",
					SqlText(m_Title), SqlText(m_Contents), m_Level2ID.ToString(), SqlText(m_ImageUrl), m_Hits.ToString(), DateConvert(m_EditDate), m_UserID.ToString(), m_State.ToString());

			return ExecuteNonQuery(strSQL) == 1;
		}

		/// <summary>
		/// ID 0 means a new record; any other value updates the row with that ID.
		/// </summary>
		public override bool Save()
		{
			if (m_ID == 0)
				return Insert();
			else
				return Update();
		}

		/// <summary>
		/// Deletes by m_ID; with 0 or an unknown ID nothing matches and the result is false.
		/// </summary>
		public override bool Delete()
		{
			string strSQL = string.Format("delete from Articals where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}        
		#endregion
    }

    /// <summary>
    /// Maps the Settings table of KeyFlag and Contents pairs, with the same query-by-example,
    /// insert and update pattern as the other entity classes.
    /// </summary>
    public class Settings : DALBase
    {
        #region properties and ctrls...
        protected int m_ID = 0;
        protected string m_KeyFlag = string.Empty;
        protected string m_Contents = string.Empty;
        #endregion

        #region Contructors...
        public Settings()
        {
            m_Key = "ID";
            m_TableName = "Settings";
            m_SelectedColumns = "ID, KeyFlag, Contents";
        }
        #endregion

        #region corresponding table properties...
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string KeyFlag
        {
            get { return m_KeyFlag; }
            set { m_KeyFlag = value; }
        }

        public virtual string Contents
        {
            get { return m_Contents; }
            set { m_Contents = value; }
        }

        #endregion

        #region DB operation
        /// <summary>
        /// Builds filters from ID, KeyFlag and Contents the same way as Articals.Select, including
        /// the where 1=1 step.
        /// </summary>
        public override DataTable Select()
		{
			string strSQL = @"select ID, KeyFlag, Contents from Settings";
			string strWhere = string.Empty;

			if( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);

			if(!string.IsNullOrEmpty(m_KeyFlag))
				strWhere += string.Format(" and KeyFlag = '{0}'", SqlText(m_KeyFlag));

			if(!string.IsNullOrEmpty(m_Contents))
				strWhere += string.Format(" and Contents = '{0}'", SqlText(m_Contents));

			if( strWhere != string.Empty )
			{
				strSQL = string.Format("{0} where 1=1{1}", strSQL, strWhere);
				strSQL = strSQL.Replace("where 1=1 and ", "where ");
			}

			return ExcuteTable(strSQL);
		}

		/// <summary>
		/// Writes both text columns for the row whose ID is m_ID; true only when exactly one row
		/// changed.
		/// </summary>
		public override bool Update()
		{
			string strSQL = string.Format(
				@"update Settings set KeyFlag = '{0}', Contents = '{1}'",
					SqlText(m_KeyFlag), SqlText(m_Contents));

			strSQL += string.Format(" where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}

		/// <summary>
		/// ID is left out of the insert and m_ID stays 0 afterwards.
		/// </summary>
		public override bool Insert()
		{
			string strSQL = string.Format(
@"insert into Settings (KeyFlag, Contents) values ('{0}', '{1}')",
					SqlText(m_KeyFlag), SqlText(m_Contents));

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Save()
		{
			if (m_ID == 0)
				return Insert();
			else
				return Update();
		}

		public override bool Delete()
		{
			string strSQL = string.Format("delete from Settings where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}        
		#endregion
    }

    /// <summary>
    /// Maps the Announce table and adds queries that join in the author from Users.
    /// </summary>
    public class Announce : DALBase 
    {

        #region DB operation...
        /// <summary>
        /// select * over both tables returns the announce and users columns together; there is no
        /// State filter, and a key of 0 still runs the query.
        /// </summary>
        public DataRow SelectEx(int key)
        {
            string sql = 
string.Format("select * from announce,users where announce.userid=users.id and announce.{0}={1}",
    m_Key, key);

            DataTable dt = m_DAAgency.ExecuteTable(sql);

            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// Lists every announcement with its author's UserName, whatever its State.
        /// </summary>
        public DataTable SelectEx()
        {
            string sql = 
"select announce.*, Users.UserName from announce,users where announce.userid=users.id ";

            return m_DAAgency.ExecuteTable(sql);
        }
        #endregion

        #region properties and ctrl...

        protected int m_ID = 0;
        protected string m_Title = string.Empty;
        protected string m_Contents = string.Empty;
        protected int m_State = 0;
        protected DateTime m_EditDate = DateTime.MinValue;
        protected int m_UserID = 0;
        #endregion

        #region Contructors...
        public Announce()
        {
            m_Key = "ID";
            m_TableName = "Announce";
            m_SelectedColumns = "ID, Title, Contents, State, EditDate, UserID";
        }
        #endregion

        #region corresponding table properties...
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public virtual string Contents
        {
            get { return m_Contents; }
            set { m_Contents = value; }
        }

        public virtual int State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public virtual DateTime EditDate
        {
            get { return m_EditDate; }
            set { m_EditDate = value; }
        }

        public virtual int UserID
        {
            get { return m_UserID; }
            set { m_UserID = value; }
        }

        #endregion

        #region DB operation
        /// <summary>
        /// Query by example over ID, Title, Contents, State, EditDate and UserID; unset fields are
        /// skipped as filters.
        /// </summary>
        public override DataTable Select()
		{
			string strSQL = @"select ID, Title, Contents, State, EditDate, UserID from Announce";
			string strWhere = string.Empty;

			if( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);

			if(!string.IsNullOrEmpty(m_Title))
				strWhere += string.Format(" and Title = '{0}'", SqlText(m_Title));

			if(!string.IsNullOrEmpty(m_Contents))
				strWhere += string.Format(" and Contents = '{0}'", SqlText(m_Contents));

			if( m_State != 0 )
				strWhere += string.Format(" and State = {0}", m_State);

			if( m_EditDate != DateTime.MinValue )
				strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));

			if( m_UserID != 0 )
				strWhere += string.Format(" and UserID = {0}", m_UserID);

			if( strWhere != string.Empty )
			{
				strSQL = string.Format("{0} where 1=1{1}", strSQL, strWhere);
				strSQL = strSQL.Replace("where 1=1 and ", "where ");
			}

			return ExcuteTable(strSQL);
		}

		/// <summary>
		/// Every column is rewritten from the fields for the row whose ID is m_ID.
		/// </summary>
		public override bool Update()
		{
			string strSQL = string.Format(
				@"update Announce set Title = '{0}', Contents = '{1}', State = {2}, EditDate = {3}, UserID = {4}",
					SqlText(m_Title), SqlText(m_Contents), m_State.ToString(), DateConvert(m_EditDate), m_UserID.ToString());

            strSQL += string.Format(" where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Insert()
		{
			string strSQL = string.Format(
@"insert into Announce (Title, Contents, State, EditDate, UserID) values ('{0}', '{1}', {2}, {3}, {4})",
					SqlText(m_Title), SqlText(m_Contents), m_State.ToString(), DateConvert(m_EditDate), m_UserID.ToString());

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Save()
		{
			if (m_ID == 0)
				return Insert();
			else
				return Update();
		}

		public override bool Delete()
		{
			string strSQL = string.Format("delete from Announce where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}        
		#endregion
    }

    /// <summary>
    /// Maps the LMessage table of guest messages.
    /// </summary>
    public class LMessage : DALBase
    {

        #region properties and ctrl...
        protected int m_ID = 0;
        protected string m_GuestName = string.Empty;
        protected string m_Email = string.Empty;
        protected string m_Message = string.Empty;
        protected int m_State = 0;
        protected DateTime m_EditDate = DateTime.MinValue;
        #endregion 

        #region Contructors...
        public LMessage()
        {
            m_Key = "ID";
            m_TableName = "LMessage";
            m_SelectedColumns = "ID, GuestName, Email, Message, State, EditDate";
        }
        #endregion

        #region corresponding table properties...
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string GuestName
        {
            get { return m_GuestName; }
            set { m_GuestName = value; }
        }

        public virtual string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        public virtual string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        public virtual int State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public virtual DateTime EditDate
        {
            get { return m_EditDate; }
            set { m_EditDate = value; }
        }
        #endregion

        #region DB operation
        /// <summary>
        /// Query by example over the message columns; only fields with non-default values become
        /// filters.
        /// </summary>
        public override DataTable Select()
		{
			string strSQL = @"select ID, GuestName, Email, Message, State, EditDate from LMessage";
			string strWhere = string.Empty;

			if( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);

			if(!string.IsNullOrEmpty(m_GuestName))
				strWhere += string.Format(" and GuestName = '{0}'", SqlText(m_GuestName));

			if(!string.IsNullOrEmpty(m_Email))
				strWhere += string.Format(" and Email = '{0}'", SqlText(m_Email));

			if(!string.IsNullOrEmpty(m_Message))
				strWhere += string.Format(" and Message = '{0}'", SqlText(m_Message));

			if( m_State != 0 )
				strWhere += string.Format(" and State = {0}", m_State);

			if( m_EditDate != DateTime.MinValue )
				strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));

			if( strWhere != string.Empty )
			{
				strSQL = string.Format("{0} where 1=1{1}", strSQL, strWhere);
				strSQL = strSQL.Replace("where 1=1 and ", "where ");
			}

			return ExcuteTable(strSQL);
		}

		/// <summary>
		/// Every column is rewritten from the fields; EditDate at MinValue is still sent through
		/// DateConvert.
		/// </summary>
		public override bool Update()
		{
			string strSQL = string.Format(
				@"update LMessage set GuestName = '{0}', Email = '{1}', Message = '{2}', State = {3}, EditDate = {4}",
					SqlText(m_GuestName), SqlText(m_Email), SqlText(m_Message), m_State.ToString(), DateConvert(m_EditDate));

            strSQL += string.Format(" where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Insert()
		{
			string strSQL = string.Format(
@"insert into LMessage (GuestName, Email, Message, State, EditDate) values ('{0}', '{1}', '{2}', {3}, {4})",
					SqlText(m_GuestName), SqlText(m_Email), SqlText(m_Message), m_State.ToString(), DateConvert(m_EditDate));

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Save()
		{
			if (m_ID == 0)
				return Insert();
			else
				return Update();
		}

		public override bool Delete()
		{
			string strSQL = string.Format("delete from LMessage where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}        
		#endregion

        /// <summary>
        /// Column names of LMessage, in the same order as m_SelectedColumns.
        /// </summary>
        public enum ColLMessage
        {
            ID, GuestName, Email, Message, State, EditDate
        }

        /// <summary>
        /// Column names come from ColDefine.ColLMessage members formatted as text; with the names
        /// State and EditDate, count 10 gives select top 10 * from LMessage where State = 1 order
        /// by EditDate Desc.
        /// </summary>
        public DataTable SelectTopShow(int count)
        {
            string strSQL = string.Format(
                "select top {0} * from {1} where {2} = {3} order by {4} Desc",
                count, m_TableName, ColDefine.ColLMessage.State, 1, ColDefine.ColLMessage.EditDate);

            return ExcuteTable(strSQL);
        }
    }
 
    /// <summary>
    /// Maps the Users table and adds lookups by alias and an ordered list of users with State 1.
    /// </summary>
    public class Users : DALBase
    {
        #region properties and ctrl...
        protected int m_ID = 0;
        protected string m_UserName = string.Empty;
        protected string m_Password = string.Empty;
        protected string m_Authority = string.Empty;
        protected int m_State = 0;
        protected DateTime m_EditDate = DateTime.MinValue;
        protected string m_Alias = string.Empty;
        #endregion

        #region Contructors...
        public Users()
        {
            m_Key = "ID";
            m_TableName = "Users";
            m_SelectedColumns = "ID, UserName, Password, Authority, State, EditDate, Alias";
        }
        #endregion

        #region corresponding table properties
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public virtual string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public virtual string Authority
        {
            get { return m_Authority; }
            set { m_Authority = value; }
        }

        public virtual int State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public virtual DateTime EditDate
        {
            get { return m_EditDate; }
            set { m_EditDate = value; }
        }

        public virtual string Alias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }

        #endregion

        #region DB operation
        /// <summary>
        /// Query by example; string filters such as UserName and Password compare the stored text
        /// exactly after quote escaping.
        /// </summary>
        public override DataTable Select()
		{
			string strSQL = @"select ID, UserName, Password, Authority, State, EditDate, Alias from Users";
			string strWhere = string.Empty;

			if( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);

			if(!string.IsNullOrEmpty(m_UserName))
				strWhere += string.Format(" and UserName = '{0}'", SqlText(m_UserName));

			if(!string.IsNullOrEmpty(m_Password))
				strWhere += string.Format(" and Password = '{0}'", SqlText(m_Password));

			if(!string.IsNullOrEmpty(m_Authority))
				strWhere += string.Format(" and Authority = '{0}'", SqlText(m_Authority));

			if( m_State != 0 )
				strWhere += string.Format(" and State = {0}", m_State);

			if( m_EditDate != DateTime.MinValue )
				strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));

			if(!string.IsNullOrEmpty(m_Alias))
				strWhere += string.Format(" and Alias = '{0}'", SqlText(m_Alias));

			if( strWhere != string.Empty )
			{
				strSQL = string.Format("{0} where 1=1{1}", strSQL, strWhere);
				strSQL = strSQL.Replace("where 1=1 and ", "where ");
			}

			return ExcuteTable(strSQL);
		}

		/// <summary>
		/// Every column, Password included, is rewritten from the fields for the row whose ID is
		/// m_ID.
		/// </summary>
		public override bool Update()
		{
			string strSQL = string.Format(
				@"update Users set UserName = '{0}', Password = '{1}', Authority = '{2}', State = {3}, EditDate = {4}, Alias = '{5}'",
					SqlText(m_UserName), SqlText(m_Password), SqlText(m_Authority), m_State.ToString(), DateConvert(m_EditDate), SqlText(m_Alias));

            strSQL += string.Format(" where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Insert()
		{
			string strSQL = string.Format(
@"insert into Users (UserName, Password, Authority, State, EditDate, Alias) values ('{0}', '{1}', '{2}', {3}, {4}, '{5}')",
					SqlText(m_UserName), SqlText(m_Password), SqlText(m_Authority), m_State.ToString(), DateConvert(m_EditDate), SqlText(m_Alias));

			return ExecuteNonQuery(strSQL) == 1;
		}

		public override bool Save()
		{
			if (m_ID == 0)
				return Insert();
			else
				return Update();
		}

		public override bool Delete()
		{
			string strSQL = string.Format("delete from Users where ID = {0}", m_ID);

			return ExecuteNonQuery(strSQL) == 1;
		}      

        /// <summary>
        /// Finds a user with this alias and State 1; returns the first match, or null when none is
        /// found. select * returns all columns.
        /// </summary>
        public DataRow GetItemFromAlias(string alias)
        {
            string sql = string.Format("select * from {0} where {1}='{2}' and {3}={4}",
                m_TableName, ColDefine.ColUsers.Alias, SqlText(alias), ColDefine.ColUsers.State, 1);

            DataTable dt = m_DAAgency.ExecuteTable(sql);

            if (dt.Rows.Count == 0) return null;

            return dt.Rows[0];
        }

        /// <summary>
        /// A new Users object has no filters set, so Select loads the whole table; DataTable.Select
        /// then keeps the rows with State=1 and sorts them by UserName ascending in memory.
        /// </summary>
        public static DataRow[] GetAllWithOrder()
        {
            Users u = new Users();

            DataRow[] drs = u.Select().Select(
                string.Format("{0}={1}",ColDefine.ColUsers.State,1),
                ColDefine.ColUsers.UserName.ToString());

            return drs;

        }  
		#endregion
    }

}
