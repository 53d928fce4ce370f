/*
 * Checks how the three DataSourceConnection types build a connection string for each
 * ConnectionType, and that a custom string overrides the built one. It also checks that Serialize
 * and Deserialize carry a description through XML and back. Types with no form for a given
 * ConnectionType give a null string and report that they cannot connect. Deserialize returns null
 * for null input and throws an Exception with an inner cause for XML it cannot read.
 */
using System;
using ElsaNo.DataAccess;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void EachTypeBuildsItsConnectionString()
        {
            Assert.Equal("Data Source=srv; Initial Catalog=db; User ID=sa; Password=pw;",
                new MsSqlServerConnection(ConnectionType.SqlClient, "srv", "db", "sa", "pw", null).ConnectionString);
            // An empty login name switches SqlClient to integrated security and drops the
            // password. The OleDb case below does the same with a null login.
            Assert.Equal("Data Source=srv; Integrated Security=SSPI; Initial Catalog=db;",
                new MsSqlServerConnection(ConnectionType.SqlClient, "srv", "db", "", "pw", null).ConnectionString);
            Assert.Equal("Driver=SQL Server; Server=srv; Database=db; Uid=sa; Pwd=pw;",
                new MsSqlServerConnection(ConnectionType.Odbc, "srv", "db", "sa", "pw", null).ConnectionString);
            Assert.Equal("Provider=SQLOLEDB; Data Source=srv; Integrated Security=SSPI; Initial Catalog=db;",
                new MsSqlServerConnection(ConnectionType.OleDb, "srv", "db", null, null, null).ConnectionString);

            Assert.Equal("DBQ=a.mdb; Driver={Microsoft Access Driver (*.mdb)};",
                new MsAccessConnection(ConnectionType.Odbc, "a.mdb").ConnectionString);
            // ODBC adds Uid and Pwd only when a user is given. The OleDb form below quotes the
            // path and keeps only the database password, leaving the user name out.
            Assert.Equal("DBQ=a.mdb; Driver={Microsoft Access Driver (*.mdb)}; Uid=u; Pwd=p;",
                new MsAccessConnection(ConnectionType.Odbc, "a.mdb", "u", "p", null).ConnectionString);
            // An empty custom string counts as none, so the built string is used.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=\"a.mdb\"; Jet OLEDB:Database Password=p;",
                new MsAccessConnection(ConnectionType.OleDb, "a.mdb", "u", "p", "").ConnectionString);

            Assert.Equal("Driver=Microsoft ODBC for Oracle;Server=orcl;Uid=u;Pwd=p;",
                new OracleOracleConnection(ConnectionType.Odbc, "orcl", "u", "p", null).ConnectionString);
            Assert.Equal("Provider=MSDAORA.1; Password=p; User ID=u; Data Source=orcl; Persist Security Info=False;",
                new OracleOracleConnection(ConnectionType.OleDb, "orcl", "u", "p", null).ConnectionString);
            Assert.Equal("Data Source=orcl; User ID=u; Password=p; Integrated Security=no;",
                new OracleOracleConnection(ConnectionType.OracleClient, "orcl", "u", "p", null).ConnectionString);
        }

        [Fact]
        public void CustomStringWinsAndTypesWithoutAFormGiveNull()
        {
            // A custom string wins even for SqlClient on Access and Oracle, which have no
            // SqlClient form of their own.
            Assert.Equal("custom", new MsSqlServerConnection(ConnectionType.SqlClient, "srv", "db", "sa", "pw", "custom").ConnectionString);
            Assert.Equal("custom", new MsAccessConnection(ConnectionType.SqlClient, "a.mdb", null, null, "custom").ConnectionString);
            Assert.Equal("custom", new OracleOracleConnection(ConnectionType.SqlClient, "orcl", "u", "p", "custom").ConnectionString);

            // None of these pairings has a built form, so with no usable custom string the
            // ConnectionString is null and IsConnectible is false.
            DataSourceConnection[] noForm =
            {
                new MsSqlServerConnection(ConnectionType.OracleClient, "srv", "db", "sa", "pw", null),
                new MsAccessConnection(ConnectionType.SqlClient, "a.mdb"),
                new OracleOracleConnection(ConnectionType.SqlClient, "orcl", "u", "p", ""),
            };
            foreach (DataSourceConnection c in noForm)
            {
                Assert.Null(c.ConnectionString);
                Assert.False(c.IsConnectible());
            }
        }

        [Fact]
        public void SerializeThenDeserializeGivesAnEqualDescription()
        {
            var sql = (MsSqlServerConnection)DataSourceConnection.Deserialize(
                new MsSqlServerConnection(ConnectionType.SqlClient, "srv", "db", "sa", "pw", "x=1").Serialize());
            Assert.Equal(new[] { "srv", "db", "sa", "pw", "x=1" },
                new[] { sql.ServerName, sql.DatabaseName, sql.LoginName, sql.Password, sql.CustomString });
            Assert.Equal(ConnectionType.SqlClient, sql.ConnectionType);

            var access = (MsAccessConnection)DataSourceConnection.Deserialize(
                new MsAccessConnection(ConnectionType.Odbc, "a.mdb", "u", "p", null).Serialize());
            // A null custom string comes back as an empty one after the round trip.
            Assert.Equal(new[] { "a.mdb", "u", "p", "" },
                new[] { access.Filename, access.Username, access.Password, access.CustomString });
            Assert.Equal(ConnectionType.Odbc, access.ConnectionType);

            var ora = new OracleOracleConnection(ConnectionType.OracleClient, "orcl", "u", "p", null);
            string xml = ora.Serialize();
            // The XML opens with a DataSource root whose first children hold the source type and
            // the connection type. An unknown source type such as DB2 is refused below.
            Assert.StartsWith("<DataSource><DataSourceType>OracleOracle</DataSourceType><ConnectionType>OracleClient</ConnectionType>", xml);
            Assert.Equal(ora.ConnectionString, DataSourceConnection.Deserialize(xml).ConnectionString);
        }

        [Fact]
        public void DeserializeRefusesWhatItCannotRead()
        {
            Assert.Null(DataSourceConnection.Deserialize(null));
            // In order, these are unclosed XML, a wrong root element, an unknown source type, a
            // missing ConnectionType, and a repeated DataSourceType.
            string[] bad =
            {
                "<DataSource><DataSourceType>MsAccess",
                "<Other><DataSourceType>MsAccess</DataSourceType></Other>",
                "<DataSource><DataSourceType>DB2</DataSourceType><ConnectionType>Odbc</ConnectionType></DataSource>",
                "<DataSource><DataSourceType>MsAccess</DataSourceType></DataSource>",
                "<DataSource><DataSourceType>MsAccess</DataSourceType><DataSourceType>MsAccess</DataSourceType></DataSource>",
            };
            foreach (string xml in bad)
            {
                Exception e = Assert.Throws<Exception>(() => DataSourceConnection.Deserialize(xml));
                Assert.NotNull(e.InnerException);
            }
        }
    }
}
