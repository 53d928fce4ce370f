/*
 * Drives the business-logic layer against SQL Server. Each test calls SqlServerFixture.Clear on
 * the tables it touches, saves rows through static Save methods or factory-built objects, and
 * checks the listings, joins, filters and deletes that come back. Save with id 0 adds a row, and
 * with an existing id it edits that row, as the tests show by reading rows back. The Column
 * helpers turn rows into string arrays so a whole result list compares in one assertion.
 */
using System;
using System.Data;
using ElsaNo.Security;
using TelvoNex.BusinessLogic;
using TelvoNex.BusinessLogic.AnnounceOP;
using TelvoNex.BusinessLogic.LMessageOP;
using Xunit;
using Bll = TelvoNex.BusinessLogic;

namespace Tests
{
    /// <summary>
    /// Tests in the SqlServer collection run one after another, so their clearing and counting of
    /// shared tables cannot interleave.
    /// </summary>
    [Collection("SqlServer")]
    public class BusinessLogicTests
    {
        /// <summary>
        /// Adds an enabled user whose stored password is the MD5 of the given text. A user resaved
        /// with 0 in place of the 1 can no longer log in, as UsersLogInWithTheirPassword shows.
        /// Because Save returns only success, the new ID is then looked up through the data-access
        /// Users by alias.
        /// </summary>
        static int SaveUser(string alias, string password)
        {
            Assert.True(Users.Save(0, "Name of " + alias, MyMD5.Encrypt(password), 1, alias));
            return (int)new TelvoNex.DataAccess.Users().GetItemFromAlias(alias)["ID"];
        }

        static string[] Column(DataRow[] rows, string name)
        {
            return Array.ConvertAll(rows, r => r[name].ToString());
        }

        static string[] Column(DataTable table, string name)
        {
            var rows = new DataRow[table.Rows.Count];
            table.Rows.CopyTo(rows, 0);
            return Column(rows, name);
        }

        [Fact]
        public void AnnouncementsListShownOnesNewestFirst()
        {
            SqlServerFixture.Clear("Users", "Announce");
            int user = SaveUser("poster", "pw");
            Assert.True(Bll.Announce.Save(0, "older", "c", 1, user));
            // The pause of more than a second separates the first save in time from the other two,
            // so a newest-first listing places newer ahead of older.
            System.Threading.Thread.Sleep(1100);
            Assert.True(Bll.Announce.Save(0, "hidden", "c", 0, user));
            Assert.True(Bll.Announce.Save(0, "newer", "c", 1, user));

            // State 0 hides a row. The full table holds all three rows, while the ordered list and
            // the HideFilter product hold only the two shown ones.
            Assert.Equal(3, Bll.Announce.GetStdTable().Rows.Count);
            Assert.Equal(new[] { "newer", "older" }, Column(Bll.Announce.GetAllWithOrder(), "Title"));
            Assert.Equal(new[] { "newer", "older" }, Column(Factory.Create(AnnounceType.HideFilter).SelectTable(), "Title"));
            Assert.Equal(new[] { "Name of poster" }, new[] { Bll.Announce.GetExtendTable().Rows[0]["UserName"].ToString() });

            int older = (int)Factory.Create(AnnounceType.StdTable).SelectTable().Select("Title = 'older'")[0]["ID"];
            Assert.Equal("Name of poster", Bll.Announce.GetExtendRow(older)["UserName"]);
            Assert.Equal("older", Bll.Announce.GetStdRow(older)["Title"]);
            Assert.True(Factory.Create(AnnounceType.SelectEx).Save(older, "older, edited", "c", 1, user));
            Assert.Equal("older, edited", Bll.Announce.GetStdRow(older)["Title"]);
            // The HideFilter product throws on Delete, while the static Delete removes the row,
            // after which GetStdRow gives null.
            Assert.Throws<Exception>(() => Factory.Create(AnnounceType.HideFilter).Delete(older));
            Assert.True(Bll.Announce.Delete(older));
            Assert.Null(Bll.Announce.GetStdRow(older));
        }

        [Fact]
        public void ArticlesAreListedSearchedAndCounted()
        {
            SqlServerFixture.Clear("Users", "Level1", "Level2", "Articals");
            int user = SaveUser("author", "pw");
            Level1.Save(0, "Docs", 1, 1);
            int l1 = (int)Level1.GetAll().Rows[0]["ID"];
            Level2.Save(0, "Guides", l1, 1, 1);
            int l2 = (int)Level2.GetAll().Rows[0]["ID"];

            // Only the first article names an image, which is why SelectImgAdvance below returns
            // it alone.
            Assert.True(Articals.Save(0, "Install guide", "how to install", l2, "shot.png", 0, user, 1));
            Assert.True(Articals.Save(0, "Release notes", "what changed", l2, "", 0, user, 1));
            int id = (int)Articals.SelectAdvance(0, 0, 0, "Install", null, null).Rows[0]["ID"];

            Assert.Equal(2, Articals.GetAll().Rows.Count);
            Assert.Equal(2, Articals.SelectEx().Rows.Count);
            Assert.Equal("Guides", Articals.SelectSingleEx(id)["Level2Name"]);
            // The fifth argument searches on "changed" and matches only the release notes, while
            // the earlier title search put "Install" in the fourth.
            Assert.Equal(new[] { "Release notes" }, Column(Articals.SelectAdvance(5, l1, l2, null, "changed", null), "Title"));
            Assert.Equal(new[] { "Install guide" }, Column(Articals.SelectImgAdvance(5, 0, l2), "Title"));
            Articals.IncreaseHits(id);
            Assert.Equal(1, Articals.GetSingleRow(id)["Hits"]);
            // Resaving with the sixth argument set to 1 and the last set to 0 takes the article
            // out of the title search that found it before.
            Assert.True(Articals.Save(id, "Install guide", "how to install", l2, "shot.png", 1, user, 0));
            Assert.Empty(Column(Articals.SelectAdvance(0, 0, 0, "Install", null, null), "Title"));
            Assert.True(Articals.Delete(id));
            Assert.Null(Articals.GetSingleRow(id));
        }

        [Fact]
        public void NavigationLevelsAreOrderedAndJoined()
        {
            SqlServerFixture.Clear("Level1", "Level2");
            Assert.True(Level1.Save(0, "Second", 2, 1));
            Assert.True(Level1.Save(0, "First", 1, 1));
            Assert.True(Level1.Save(0, "Off", 0, 0));
            // Only rows with State 1 come back, in ShowNo order. First (1) comes before Second (2)
            // even though Second was saved first, and Off is left out.
            Assert.Equal(new[] { "First", "Second" }, Column(Level1.GetAllWithOrder(), "Level1Name"));
            int first = (int)Level1.GetAllWithOrder()[0]["ID"];
            int off = (int)Level1.GetAll().Select("Level1Name = 'Off'")[0]["ID"];

            Assert.True(Level2.Save(0, "Child", first, 1, 1));
            Assert.True(Level2.Save(0, "Orphan", off, 1, 1));
            int child = (int)Level2.GetAll().Select("Level2Name = 'Child'")[0]["ID"];
            Assert.Equal(2, Level2.GetAll_Levl21().Rows.Count);
            // The drop-down list joins each Level2 name to its Level1 name with "---". It leaves
            // out Orphan, whose parent Off is hidden, although GetAll_Levl21 counts both children.
            Assert.Equal(new[] { "First---Child" }, Column(Level2.GetDDLList(), "Level2Name"));

            Assert.True(Level2.Save(child, "Renamed", first, 1, 1));
            Assert.Equal("Renamed", Level2.GetSingleRow(child)["Level2Name"]);
            Assert.Equal("First", Level1.GetSingleRow(first)["Level1Name"]);
            Assert.True(Level2.Delete(child));
            Assert.True(Level1.Delete(first));
            Assert.Empty(Column(Level2.GetDDLList(), "Level2Name"));
        }

        [Fact]
        public void SettingsAreSavedAndRead()
        {
            SqlServerFixture.Clear("Settings");
            Assert.True(Settings.Save(0, "Title", "My site"));
            int id = (int)Settings.GetAll().Rows[0]["ID"];
            // The apostrophe checks that text reaches the SQL correctly quoted. The second Delete
            // below returns false because the row is already gone.
            Assert.True(Settings.Save(id, "Title", "It's my site"));
            Assert.Equal("It's my site", Settings.GetSingleRow(id)["Contents"]);
            Assert.True(Settings.Delete(id));
            Assert.False(Settings.Delete(id));
            Assert.Equal(0, Settings.GetAll().Rows.Count);
        }

        [Fact]
        public void UsersLogInWithTheirPassword()
        {
            SqlServerFixture.Clear("Users");
            int id = SaveUser("admin", "secret");

            Assert.True(Users.CheckPassword("admin", "secret", out string error, out UserAuthority auth));
            // The alias matches regardless of case, and a success leaves the error text empty.
            Assert.True(Users.CheckPassword("ADMIN", "secret", out error, out auth));
            Assert.Equal("", error);
            Assert.Equal(new[] { id.ToString(), "Name of admin", "admin" }, new[] { auth.UserID, auth.UserName, auth.UserAlias });

            // A wrong password and an unknown alias each fail with their own message, and a
            // failure leaves UserID empty.
            Assert.False(Users.CheckPassword("admin", "wrong", out error, out auth));
            Assert.Equal("密码错误", error);
            Assert.Equal("", auth.UserID);
            Assert.False(Users.CheckPassword("nobody", "secret", out error, out auth));
            Assert.Equal("登陆名不存在！", error);

            // Resaving with the fourth argument set to 0 blocks logging in, even with the right
            // password.
            Assert.True(Users.Save(id, "Renamed", MyMD5.Encrypt("secret"), 0, "admin"));
            Assert.False(Users.CheckPassword("admin", "secret", out error, out auth));
            Assert.Equal("Renamed", Users.GetSingleRow(id)["UserName"]);
            Assert.Equal(1, Users.GetAll().Rows.Count);
            Assert.True(Users.Delete(id));
        }

        [Fact]
        public void GuestbookShowsAllOrTheNewestTenShown()
        {
            SqlServerFixture.Clear("LMessage");
            Bll.LMessageOP.LMessage book = new StdFactory().Create();
            var start = new DateTime(2026, 6, 1, 8, 0, 0);
            for (int i = 0; i < 12; i++)
                Assert.True(book.Save(0, "guest" + i, "g@example.org", "hello " + i, i == 5 ? 0 : 1, start.AddMinutes(i)));

            Assert.Equal(12, book.GetTable().Rows.Count);
            DataTable top = new Top10Factory().Create().GetTable();
            // Top10 keeps the ten newest shown messages, newest first. Counting down from guest11,
            // it skips the hidden guest5 and stops at guest1, leaving guest0 out.
            Assert.Equal(new[] { "guest11", "guest10", "guest9", "guest8", "guest7", "guest6", "guest4", "guest3", "guest2", "guest1" },
                Column(top, "GuestName"));

            int id = (int)top.Rows[0]["ID"];
            Assert.Equal("hello 11", book.GetRow(id)["Message"]);
            Assert.True(book.Delete(id));
            Assert.Null(new Top10Factory().Create().GetRow(id));
        }
    }
}
