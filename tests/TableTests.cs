/*
 * Runs the TelvoNex.DataAccess row classes against the database that SqlServerFixture shares
 * across the collection. Each test first empties every table it counts rows in, because rows left
 * by earlier tests would change the counts. Properties set on an object act as the values for Save
 * or Insert and as the filter for Select. Save without an ID adds a row, and Save with an ID
 * rewrites that row. Single-row lookups return null when nothing matches.
 */
using System;
using System.Data;
using TelvoNex.DataAccess;
using Xunit;

namespace Tests
{
    [Collection("SqlServer")]
    public class TableTests
    {
        /// <summary>
        /// A fixed time lets EditDate filters match the stored value exactly.
        /// </summary>
        static readonly DateTime When = new DateTime(2026, 1, 2, 3, 4, 5);

        [Fact]
        public void RowObjectSelectsInsertsUpdatesAndDeletes()
        {
            SqlServerFixture.Clear("Users");
            var user = new Users { UserName = "Ann", Password = "x", Authority = "", State = 1, EditDate = When, Alias = "ann" };
            Assert.True(user.Save());
            Assert.True(new Users { UserName = "Bob", Password = "y", Authority = "", State = 1, EditDate = When, Alias = "bob" }.Insert());

            DataTable found = new Users { UserName = "Ann", EditDate = When }.Select();
            Assert.Equal(1, found.Rows.Count);
            int id = (int)found.Rows[0]["ID"];
            Assert.Equal(2, new Users().Select().Rows.Count);
            // The name of one saved user together with the alias of the other matches nothing,
            // which shows that the set properties are combined with AND.
            Assert.Equal(0, new Users { UserName = "Ann", Alias = "bob" }.Select().Rows.Count);

            var edit = new Users { ID = id, UserName = "Ann O'Neil", Password = "x", Authority = "admin", State = 2, EditDate = When, Alias = "ann" };
            Assert.True(edit.Save());
            Assert.Equal("Ann O'Neil", new Users().Select(id)["UserName"]);
            // Select takes the ID as an int or as a string, and both forms return a single
            // DataRow.
            Assert.Equal("admin", new Users().Select(id.ToString())["Authority"]);
            // SelectFromWhere takes a raw WHERE condition and an ORDER BY column.
            Assert.Equal(1, new Users().SelectFromWhere("State = 2", "UserName").Rows.Count);
            Assert.Null(new Users().Select(0));

            Assert.True(new Users { ID = id }.Delete());
            // Delete returns true only when a row was actually removed, so deleting the same ID a
            // second time gives false.
            Assert.False(new Users { ID = id }.Delete());
            Assert.Null(new Users().Select(id));
            int bob = (int)new Users { Alias = "bob" }.Select().Rows[0]["ID"];
            Assert.False(new Users().Delete(0));
            // An ID of 0 or an empty string deletes nothing and returns false.
            Assert.False(new Users().Delete(""));
            Assert.True(new Users().Delete(bob.ToString()));
        }

        [Fact]
        public void TablesOnlyTheDalServesSaveAndSelect()
        {
            SqlServerFixture.Clear("FLinks", "AnnounceL1", "AnnounceL2", "Settings");
            Assert.True(new FLinks { SiteName = "Site", SiteUrl = "http://example.org", MasterName = "M", MasterEmail = "m@example.org",
                MasterContact = "c", LinkType = 1, State = 1, ApplyDate = When, ConfirmDate = When.AddDays(1) }.Save());
            // The filter uses ConfirmDate, one day after When, to find the row, and then checks
            // that ApplyDate was stored separately.
            DataRow link = new FLinks { SiteName = "Site", ConfirmDate = When.AddDays(1) }.Select().Rows[0];
            Assert.Equal(When, link["ApplyDate"]);

            Assert.True(new AnnounceL1 { DisplayDate = When, Title = "t1", Contents = "c1", Level1ID = 4, State = 1, EditDate = When, UserID = 1 }.Save());
            Assert.Equal(4, new AnnounceL1 { Title = "t1" }.Select().Rows[0]["Level1ID"]);
            Assert.True(new AnnounceL2 { DisplayDate = When, Title = "t2", Contents = "c2", Level2ID = 5, State = 1, EditDate = When, UserID = 1 }.Save());
            DataRow l2 = new AnnounceL2 { Level2ID = 5 }.Select().Rows[0];
            // Passing the ID read back from the database turns this Save into an update of the
            // same row.
            Assert.True(new AnnounceL2 { ID = (int)l2["ID"], DisplayDate = When, Title = "t2 edited", Contents = "c2", Level2ID = 5, State = 1, EditDate = When, UserID = 1 }.Save());
            Assert.Equal("t2 edited", new AnnounceL2().Select((int)l2["ID"])["Title"]);

            Assert.True(new Settings { KeyFlag = "SiteName", Contents = "TelvoNex" }.Save());
            DataRow setting = new Settings { KeyFlag = "SiteName" }.Select().Rows[0];
            Assert.True(new Settings().Delete((int)setting["ID"]));
            // After the only setting is deleted by int ID, an unfiltered Select returns no rows.
            Assert.Equal(0, new Settings().Select().Rows.Count);
        }

        [Fact]
        public void SpecialQueriesJoinFilterAndLimit()
        {
            SqlServerFixture.Clear("Users", "Level1", "Level2", "Articals", "Announce", "LMessage");
            new Users { UserName = "Writer", Password = "p", Authority = "", State = 1, EditDate = When, Alias = "w" }.Save();
            new Users { UserName = "Gone", Password = "p", Authority = "", State = 0, EditDate = When, Alias = "g" }.Save();
            int userId = (int)new Users().GetItemFromAlias("w")["ID"];
            // The user saved with State 0 is not found by alias, and GetAllWithOrder lists only
            // the other user.
            Assert.Null(new Users().GetItemFromAlias("g"));
            Assert.Equal(new[] { "Writer" }, Array.ConvertAll(Users.GetAllWithOrder(), r => (string)r["UserName"]));

            new Level1 { Level1Name = "News", ShowNo = 1, State = 1, EditDate = When }.Save();
            int l1 = (int)new Level1 { Level1Name = "News" }.Select().Rows[0]["ID"];
            new Level2 { Level2Name = "Local", Level1ID = l1, ShowNo = 1, State = 1, EditDate = When }.Save();
            new Level2 { Level2Name = "Hidden", Level1ID = l1, ShowNo = 2, State = 0, EditDate = When }.Save();
            int l2 = (int)new Level2 { Level2Name = "Local" }.Select().Rows[0]["ID"];
            // GetDisplayTable returns both Level2 rows, including the one with State 0. GetDDLList
            // returns only the visible row, as its ID plus "Level1Name---Level2Name".
            Assert.Equal(2, new Level2().GetDisplayTable().Rows.Count);
            DataTable ddl = new Level2().GetDDLList();
            Assert.Equal(1, ddl.Rows.Count);
            Assert.Equal(new object[] { l2, "News---Local" }, ddl.Rows[0].ItemArray);

            // Three published articles get EditDates one, two and three days after When. The
            // second has an empty ImageUrl.
            for (int i = 1; i <= 3; i++)
                new Articals { Title = "Title " + i, Contents = "body " + i, Level2ID = l2, ImageUrl = i == 2 ? "" : "img" + i + ".png",
                    Hits = 0, EditDate = When.AddDays(i), UserID = userId, State = 1 }.Save();
            new Articals { Title = "Draft", Contents = "body", Level2ID = l2, ImageUrl = "", EditDate = When, UserID = userId, State = 0 }.Save();
            var art = new Articals();
            // SelectEx returns all four articles, the draft with State 0 included.
            Assert.Equal(4, art.SelectEx().Rows.Count);
            int first = (int)new Articals { Title = "Title 1" }.Select().Rows[0]["ID"];
            Assert.Equal("Writer", art.SelectEx(first)["UserName"]);
            Assert.Null(art.SelectEx(first + 100));
            // A first argument of 0 puts no limit on the row count. The three rows returned
            // exclude the draft.
            Assert.Equal(3, art.SelectAdvance(0, l1, l2, null, null, null).Rows.Count);
            // A first argument of 2 keeps two rows. With "Articals.EditDate desc" the two newest,
            // Title 3 and Title 2, come first.
            DataTable top = art.SelectAdvance(2, 0, 0, "Title", "body", "Articals.EditDate desc");
            Assert.Equal(new[] { "Title 3", "Title 2" }, new[] { top.Rows[0]["Title"], top.Rows[1]["Title"] });
            // An apostrophe in the search text does not break the query; it simply matches
            // nothing.
            Assert.Equal(0, art.SelectAdvance(0, 0, 0, "it's", null, null).Rows.Count);
            DataTable images = art.SelectImgAdvance(5, l1, 0);
            // Articles with an empty ImageUrl are left out, so only img3 and img1 remain, newest
            // first.
            Assert.Equal(new[] { "img3.png", "img1.png" }, new[] { images.Rows[0]["ImageUrl"], images.Rows[1]["ImageUrl"] });
            art.IncreaseHits(first);
            art.IncreaseHits(first);
            // Hits started at 0, and each IncreaseHits call adds one, giving 2.
            Assert.Equal(2, art.Select(first)["Hits"]);

            new Announce { Title = "a", Contents = "c", State = 1, EditDate = When, UserID = userId }.Save();
            Assert.Equal("Writer", new Announce().SelectEx().Rows[0]["UserName"]);
            int announce = (int)new Announce().Select().Rows[0]["ID"];
            Assert.Equal("Writer", new Announce().SelectEx(announce)["UserName"]);
            Assert.Null(new Announce().SelectEx(announce + 100));

            for (int i = 0; i < 12; i++)
                new LMessage { GuestName = "g" + i, Email = "e", Message = "m", State = i == 11 ? 0 : 1, EditDate = When.AddHours(i) }.Save();
            // Twelve messages are an hour apart, and g11 has State 0. The newest three shown are
            // therefore g10, g9 and g8, with the hidden one skipped.
            DataTable newest = new LMessage().SelectTopShow(3);
            Assert.Equal(new[] { "g10", "g9", "g8" }, new[] { newest.Rows[0]["GuestName"], newest.Rows[1]["GuestName"], newest.Rows[2]["GuestName"] });
        }
    }
}
