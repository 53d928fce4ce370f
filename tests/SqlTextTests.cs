/*
 * Checks the SQL text that DataAccessAgency and DBOperate build from a DataRow, without touching a
 * database. It covers column lists, value quoting, date literals for each database type,
 * parameters for binary columns, and which operation types are refused. Each test builds its own
 * rows and objects, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElsaNo.DataAccess;
using Xunit;

namespace Tests
{
    public class SqlTextTests
    {
        /// <summary>
        /// Expected strings are built from When.ToString() under the current culture, so the tests
        /// hold whatever date format the machine uses.
        /// </summary>
        static readonly DateTime When = new DateTime(2026, 12, 18, 9, 5, 7);

        static DataRow Row()
        {
            var t = new DataTable();
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Hits", typeof(int));
            t.Columns.Add("EditDate", typeof(DateTime));
            t.Columns.Add("Note", typeof(string));
            // The row combines an apostrophe, an int, a DateTime and a DBNull Note. The tests show
            // the apostrophe written as a backquote, and Note left out of INSERT but written as
            // NULL in UPDATE.
            return t.Rows.Add("it's", 3, When, DBNull.Value);
        }

        static DataAccessAgency Agency(DataSourceConnection c) { return new DataAccessAgency(c); }

        [Fact]
        public void AgencyWritesInsertAndUpdateFromARow()
        {
            var agency = Agency(new MsSqlServerConnection(ConnectionType.SqlClient, "srv", "db", "sa", "pw", null));
            string date = When.ToString();

            Assert.Equal("INSERT INTO T (Name,Hits,EditDate) VALUES('it`s',3,'" + date + "') ",
                agency.GetSqlInsert(Row(), "T"));
            Assert.Equal("INSERT INTO T (Name,EditDate) VALUES('it`s','" + date + "') ",
                agency.GetSqlInsert(Row(), "T", new List<string> { "hits" }));
            // The condition string is appended after "WHERE " exactly as given.
            Assert.Equal("UPDATE T SET Name='it`s',EditDate='" + date + "',Note=NULL WHERE ID=1",
                agency.GetSql(OperateType.UPDATE, Row(), "T", "ID=1", new List<string> { "HITS" }));
            // Assert.Throws checks for the exact type, so an empty table name must raise a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => agency.GetSqlInsert(Row(), ""));
            Assert.Equal("DELETE FROM T WHERE ID=1", agency.GetSql(OperateType.DELETE, Row(), "T", "ID=1", null));
            Assert.Throws<Exception>(() => agency.GetSql(OperateType.SELECT, Row(), "T", "ID=1", null));
        }

        [Fact]
        public void BinaryColumnsBecomeParametersNamedForTheDatabase()
        {
            var t = new DataTable();
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Raw", typeof(byte[]));
            DataRow row = t.Rows.Add("a", new byte[] { 1 });
            var agency = Agency(new MsSqlServerConnection(ConnectionType.SqlClient, "s", "d", "u", "p", null));
            Assert.Equal("INSERT INTO B (Name,Raw) VALUES('a',@Raw) ", agency.GetSqlInsert(row, "B"));
            Assert.Equal("UPDATE B SET Name='a',Raw=@Raw WHERE ID=1", agency.GetSql(OperateType.UPDATE, row, "B", "ID=1", null));

            var op = new DBOperate(DataSourceType.MsSqlServer);
            Assert.Equal("INSERT INTO B (Name,Raw) VALUES('a',@Raw) ", op.GetSql(row, "B"));
            string sql = "ID=1";
            // On input, the ref string is the WHERE condition. On success it is replaced by the
            // whole statement.
            Assert.True(op.GetSql(OperateType.UPDATE, row, "B", ref sql));
            Assert.Equal("UPDATE B SET Name='a',Raw=@Raw WHERE ID=1", sql);
            Assert.Equal("INSERT INTO B (Name,Raw) VALUES('a',:Raw) ", new DBOperate(DataSourceType.OracleOracle).GetSql(row, "B"));
        }

        [Fact]
        public void DatesFollowTheDatabase()
        {
            string date = When.ToString();
            Assert.Equal("'" + date + "'", Agency(new MsSqlServerConnection(ConnectionType.SqlClient, "s", "d", "u", "p", null)).DateConvert(date));
            Assert.Equal("#" + date + "#", Agency(new MsAccessConnection(ConnectionType.Odbc, "a.mdb")).DateConvert(date));
            var oracle = Agency(new OracleOracleConnection(ConnectionType.OracleClient, "orcl", "u", "p", null));
            // For Oracle, the culture-formatted text is parsed and rewritten in the fixed
            // yyyy-mm-dd HH24:mi:ss form. The agency's method is spelled DateConvert and
            // DBOperate's is spelled DateCovert.
            Assert.Equal("to_date('2026-12-18 09:05:07','yyyy-mm-dd HH24:mi:ss')", oracle.DateConvert(date));
            Assert.Equal("to_date('2026-12-18 09:05:07','yyyy-mm-dd HH24:mi:ss')", new DBOperate(DataSourceType.OracleOracle).DateCovert(date));
            string old = new DateTime(1985, 3, 4).ToString();
            // A midnight value comes out as 00:00:00, so the hour is written in 24-hour form with
            // leading zeros.
            Assert.Equal("to_date('1985-03-04 00:00:00','yyyy-mm-dd HH24:mi:ss')", oracle.DateConvert(old));
            Assert.Equal("to_date('1985-03-04 00:00:00','yyyy-mm-dd HH24:mi:ss')", new DBOperate(DataSourceType.OracleOracle).DateCovert(old));

            Assert.Equal("''", new DBOperate(DataSourceType.MsSqlServer).StringValue("", typeof(string)));
            // A byte[] type yields an empty string regardless of the value, since such columns are
            // sent as parameters.
            Assert.Equal("", Agency(new MsAccessConnection(ConnectionType.Odbc, "a.mdb")).StringValue("x", typeof(byte[])));
            Assert.Equal("12.5", new DBOperate(DataSourceType.MsAccess).StringValue("12.5", typeof(decimal)));
            // Booleans are recognised from their ToString text and written as 1 or 0.
            Assert.Equal("1", oracle.StringValue(true.ToString(), typeof(bool)));
            Assert.Equal("0", new DBOperate(DataSourceType.MsSqlServer).StringValue(false.ToString(), typeof(bool)));
            Guid id = Guid.NewGuid();
            Assert.Equal("'" + id + "'", oracle.StringValue(id.ToString(), typeof(Guid)));
            Assert.Equal("'" + id + "'", new DBOperate(DataSourceType.MsSqlServer).StringValue(id.ToString(), typeof(Guid)));
        }

        [Fact]
        public void DBOperateWritesInsertAndUpdate()
        {
            var op = new DBOperate(DataSourceType.MsAccess);
            string date = When.ToString();
            // Unlike the agency with an exclusion list, DBOperate keeps Hits. For MsAccess the
            // date is wrapped in # marks.
            Assert.Equal("INSERT INTO T (Name,Hits,EditDate) VALUES('it`s',3,#" + date + "#) ", op.GetSql(Row(), "T"));

            string sql = "ID=1";
            Assert.True(op.GetSql(OperateType.UPDATE, Row(), "T", ref sql));
            Assert.Equal("UPDATE T SET Name='it`s',Hits=3,EditDate=#" + date + "#,Note=NULL WHERE ID=1", sql);
            Assert.Throws<Exception>(() => op.GetSql(Row(), null));

            sql = "ID=1";
            Assert.True(op.GetSql(OperateType.DELETE, Row(), "T", ref sql));
            Assert.Equal("DELETE FROM T WHERE ID=1", sql);
            sql = "ID=1";
            // For SELECT, the method returns false and leaves the condition string untouched.
            Assert.False(op.GetSql(OperateType.SELECT, Row(), "T", ref sql));
            Assert.Equal("ID=1", sql);

            DataRow braces = Row();
            braces["Name"] = "{0}";
            // A value containing "{0}" passes through literally, so values are not run through a
            // format string.
            Assert.Equal("INSERT INTO T (Name,Hits,EditDate) VALUES('{0}',3,#" + date + "#) ", op.GetSql(braces, "T"));
        }
    }
}
