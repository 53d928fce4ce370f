/*
 * Runs DataAccessAgency against the SQL Server fixture. Arguments are formatted into the SQL text
 * at the {0} places, and results come back as tables, rows, scalars or empty schemas. Failures are
 * wrapped in an Exception whose inner cause is the SqlException, while ErrorSqlMsg keeps the
 * formatted statement. With AutoCloseDB off, one connection holds a transaction across calls until
 * Commit or RollBack, and GetSqlInsert builds an insert from a schema row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ElsaNo.DataAccess;
using Xunit;

namespace Tests
{
    [Collection("SqlServer")]
    public class DataAccessAgencyTests
    {
        [Fact]
        public void IsConnectibleOpensTheConnectionItDescribes()
        {
            var b = new SqlConnectionStringBuilder(SqlServerFixture.ConnectionString);
            Assert.True(new MsSqlServerConnection(ConnectionType.SqlClient, b.DataSource, b.InitialCatalog, b.UserID, b.Password, null).IsConnectible());
            // Port 1 on the loopback address has no server, so the same kind of description fails
            // to connect.
            Assert.False(new MsSqlServerConnection(ConnectionType.SqlClient, "127.0.0.1,1", "TelvoNex", "sa", "pw", null).IsConnectible());
        }

        [Fact]
        public void ExecutesQueriesWithFormattedArguments()
        {
            SqlServerFixture.Clear("Level1");
            DataAccessAgency db = SqlServerFixture.NewAgency();
            var when = new DateTime(2026, 3, 4, 5, 6, 7);
            // Each argument is formatted by its type: the string with an apostrophe survives
            // quoting, true is stored and read back as 1, and the DateTime keeps its seconds. In
            // the next insert, null becomes a database NULL.
            Assert.Equal(1, db.ExecuteNonQuery("insert into Level1 (Level1Name, ShowNo, State, EditDate) values ({0}, {1}, {2}, {3})", "it's", 7, true, when));
            Assert.Equal(1, db.ExecuteNonQuery("insert into Level1 (Level1Name, ShowNo, State, EditDate) values ({0}, {1}, {2}, {3})", "second", 8, false, null));

            DataTable table = db.ExecuteTable("select Level1Name, ShowNo, State, EditDate from Level1 order by ShowNo");
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "it's", 7, 1, when }, table.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, table.Rows[1]["EditDate"]);

            // A schema query gives the column types without any rows.
            DataTable schema = db.ExecuteSchema("select ID, Level1Name, EditDate from Level1");
            Assert.Equal(0, schema.Rows.Count);
            Assert.Equal(new[] { typeof(int), typeof(string), typeof(DateTime) },
                new[] { schema.Columns[0].DataType, schema.Columns[1].DataType, schema.Columns[2].DataType });

            Assert.Equal("second", db.ExecuteRow("select Level1Name from Level1 where ShowNo = {0}", 8)[0]);
            // A row query that matches nothing throws rather than returning null.
            Assert.Throws<Exception>(() => db.ExecuteRow("select Level1Name from Level1 where ShowNo = {0}", 9));
            Assert.Equal(2, db.ExecuteInterger("select count(*) from Level1"));
            // A byte array is written as a binary literal that the server selects back byte for
            // byte. An argument of a type with no form, such as a bare object, throws.
            Assert.Equal(new byte[] { 0x00, 0xAB, 0x10 }, db.ExecuteScalar("select {0}", new byte[] { 0x00, 0xAB, 0x10 }));
            Assert.Equal(2, db.ExecuteNonQuery("update Level1 set State = {0}", 1));
            Assert.Throws<Exception>(() => db.ExecuteNonQuery("select {0}", new object()));
        }

        [Fact]
        public void AFailingStatementIsRaisedWithItsSql()
        {
            DataAccessAgency db = SqlServerFixture.NewAgency();
            Exception e = Assert.Throws<Exception>(() => db.ExecuteNonQuery("update NoSuchTable set A = {0}", 1));
            Assert.IsType<SqlException>(e.InnerException);
            // The message holds the statement after formatting, with 1 in place of {0}.
            Assert.Equal("update NoSuchTable set A = 1", db.ErrorSqlMsg);
            e = Assert.Throws<Exception>(() => db.ExecuteTable("select * from NoSuchTable where A = {0}", 2));
            Assert.IsType<SqlException>(e.InnerException);
            Assert.Equal("select * from NoSuchTable where A = 2", db.ErrorSqlMsg);
            Assert.IsType<SqlException>(Assert.Throws<Exception>(() => db.ExecuteSchema("select * from NoSuchTable")).InnerException);
        }

        [Fact]
        public void TransactionsRollBackOrCommit()
        {
            SqlServerFixture.Clear("Settings");
            DataAccessAgency db = SqlServerFixture.NewAgency();
            // With AutoCloseDB off the connection stays open between calls, which the transaction
            // needs. The count inside the transaction already sees the uncommitted row.
            db.AutoCloseDB = false;
            db.BeginTransaction();
            db.ExecuteNonQuery("insert into Settings (KeyFlag, Contents) values ({0}, {1})", "rolled", "back");
            Assert.Equal(1, db.ExecuteInterger("select count(*) from Settings"));
            db.RollBack();
            Assert.Equal(0, db.ExecuteInterger("select count(*) from Settings"));

            db.BeginTransaction();
            db.ExecuteNonQuery("insert into Settings (KeyFlag, Contents) values ({0}, {1})", "kept", "yes");
            db.Commit();
            db.Close();
            // A fresh agency on its own connection sees the committed row.
            Assert.Equal("kept", SqlServerFixture.NewAgency().ExecuteScalar("select KeyFlag from Settings"));
        }

        [Fact]
        public void GeneratedInsertRunsOnTheServer()
        {
            SqlServerFixture.Clear("Level1");
            DataAccessAgency db = SqlServerFixture.NewAgency();
            DataTable schema = db.ExecuteSchema("select Level1Name, ShowNo, State, EditDate from Level1");
            DataRow row = schema.NewRow();
            var when = new DateTime(2025, 12, 31, 23, 59, 58);
            row["Level1Name"] = "from a row";
            row["ShowNo"] = 3;
            row["EditDate"] = when;
            Assert.Equal(1, db.ExecuteNonQuery(db.GetSqlInsert(row, "Level1")));

            DataRow back = db.ExecuteRow("select Level1Name, ShowNo, State, EditDate from Level1");
            // State was never set on the row, so the generated insert writes NULL and it reads
            // back as DBNull.
            Assert.Equal(new object[] { "from a row", 3, DBNull.Value, when }, back.ItemArray);
        }
    }
}
