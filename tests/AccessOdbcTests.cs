/*
 * Exercises the Access file path through ODBC. SimpleDBAccess opens a new temporary .mdb, creates
 * a table, writes and rereads rows, and closes it. A DataAccessAgency over an MsAccessConnection
 * then reads the same file again, which shows the data persisted. A second test opens a path
 * inside a directory that does not exist and checks the driver's error state.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using ElsaNo.DataAccess;
using Xunit;

namespace Tests
{
    public class AccessOdbcTests
    {
        [Fact]
        public void SimpleDBAccessWritesAndReadsAFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
            var db = new SimpleDBAccess(file);
            db.OpenDB();
            db.ExecuteNonQuery("create table Items (ID integer primary key, Name varchar(50))");
            Assert.Equal(1, db.ExecuteNonQuery("insert into Items (Name) values ('pen')"));
            Assert.Equal(1, db.ExecuteNonQuery("insert into Items (Name) values ('ink')"));
            // The update has no where clause, so both rows change and the count is 2. The select
            // that follows orders by ID so the array comparison is stable.
            Assert.Equal(2, db.ExecuteNonQuery("update Items set Name = Name || 's'"));
            DataTable items = db.GetDT("select Name from Items order by ID");
            Assert.Equal(new object[] { "pens", "inks" }, new[] { items.Rows[0][0], items.Rows[1][0] });
            db.CloseDB();

            var agency = new DataAccessAgency(new MsAccessConnection(ConnectionType.Odbc, file));
            Assert.Equal(1, agency.ExecuteInterger("select count(*) from Items where Name = {0}", "inks"));
            File.Delete(file);
        }

        [Fact]
        public void OpenFailsWhereTheFileCannotBe()
        {
            var db = new SimpleDBAccess(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "none.mdb"));
            OdbcException e = Assert.Throws<OdbcException>(() => db.OpenDB());
            Assert.Equal("HY000", e.Errors[0].SQLState); // the driver refused the file; a missing driver would be the driver manager's 01000
        }
    }
}
