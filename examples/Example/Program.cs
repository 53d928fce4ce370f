/*
 * Builds a demo site end to end: it runs the TelvoNex.sql script from the program's folder as one
 * batch, then saves rows through the business-logic classes, reading back each ID that a later
 * save needs, and finally checks two logins and prints the articles with their category and author
 * names, the category drop-down list and the guestbook messages.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using ElsaNo.DataAccess;
using ElsaNo.Security;
using TelvoNex.BusinessLogic;
using TelvoNex.BusinessLogic.LMessageOP;

namespace Example
{
    /// <summary>Creates the site's tables, fills them through the business logic and prints what a page would show.</summary>
    internal static class Program
    {
        private static void Main()
        {
            string connection = ConfigurationManager.ConnectionStrings["TelvoNex"].ConnectionString;
            var db = new DataAccessAgency(new MsSqlServerConnection(ConnectionType.SqlClient, null, null, null, null, connection));
            db.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TelvoNex.sql")));

            Users.Save(0, "Administrator", MyMD5.Encrypt("admin123"), 1, "admin");
            // The administrator's ID is looked up by alias after saving, because the articles and
            // the announcement below must name their author.
            int userId = (int)new TelvoNex.DataAccess.Users().GetItemFromAlias("admin")["ID"];

            Level1.Save(0, "News", 1, 1);
            Level1.Save(0, "Products", 2, 1);
            DataRow[] level1 = Level1.GetAllWithOrder();
            // Each second-level category hangs under the first or the second row that
            // GetAllWithOrder returns.
            Level2.Save(0, "Company", (int)level1[0]["ID"], 1, 1);
            Level2.Save(0, "Software", (int)level1[1]["ID"], 1, 1);
            DataTable level2 = Level2.GetAll();

            Articals.Save(0, "We moved", "Our new office is open.", (int)level2.Rows[0]["ID"], "", 0, userId, 1);
            Articals.Save(0, "Version 2.0", "What changed in 2.0.", (int)level2.Rows[1]["ID"], "v2.png", 0, userId, 1);
            Announce.Save(0, "Welcome", "The site is open.", 1, userId);
            LMessage book = new StdFactory().Create();
            // The earlier edit time gives the two messages different EditDate values.
            book.Save(0, "Alice", "alice@example.org", "Nice site!", 1, DateTime.Now.AddMinutes(-5));
            book.Save(0, "Bob", "bob@example.org", "When is 2.1 due?", 1, DateTime.Now);

            string error;
            UserAuthority auth;
            // A correct password fills auth, whose UserName is printed; the wrong password on the
            // next line prints the error text instead.
            Console.WriteLine("login admin/admin123: {0} {1}", Users.CheckPassword("admin", "admin123", out error, out auth), auth.UserName);
            Console.WriteLine("login admin/guess:    {0} {1}", Users.CheckPassword("admin", "guess", out error, out auth), error);

            Console.WriteLine("Articles:");
            foreach (DataRow r in Articals.SelectEx().Rows)
                Console.WriteLine("  {0} [{1} / {2}] by {3}", r["Title"], r["Level1Name"], r["level2name"], r["UserName"]);
            Console.WriteLine("Drop-down list:");
            foreach (DataRow r in Level2.GetDDLList().Rows)
                Console.WriteLine("  {0}: {1}", r["ID"], r["Level2Name"]);
            Console.WriteLine("Newest messages:");
            foreach (DataRow r in new Top10Factory().Create().GetTable().Rows)
                Console.WriteLine("  {0:yyyy-MM-dd HH:mm} {1}: {2}", r["EditDate"], r["GuestName"], r["Message"]);
        }
    }
}
