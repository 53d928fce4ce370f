/*
 * Tests the helper classes: Temp's string and list builders, ExceptionMgt's error log, MyDate's
 * period bounds, MyConfig's settings file and ReadCSharpCode's header text. Most checks are pure
 * calls. The log test writes a file named after today under the base directory's ErrorLog folder
 * and repeats the publish inside a second AppDomain. The config test works on a fresh temp file
 * and deletes it afterwards.
 */
using System;
using System.Data;
using System.IO;
using ElsaNo.CodeAssist;
using ElsaNo.Utility;
using ElsaNo.WinForm;
using Xunit;
using T = ElsaNo.Temp.Temp;

namespace Tests
{
    public class UtilityTests
    {
        [Fact]
        public void TempBuildsSqlListsAndKeepsDistinctValues()
        {
            string main = null;
            T.GetDistinctStr(ref main, "a");
            T.GetDistinctStr(ref main, "b");
            T.GetDistinctStr(ref main, "a");
            T.GetDistinctStr(ref main, "");
            // Starting from null, only new non-empty values are appended, separated by '|'. The
            // repeated "a" and the empty string are ignored.
            Assert.Equal("a|b", main);

            // Apostrophes are doubled and a null element becomes ''.
            Assert.Equal("'a','it''s',''", T.List2WhereInStr(new[] { "a", "it's", null }));
            Assert.Equal("", T.List2WhereInStr(new string[0]));
            Assert.Equal(" ID='1' or ID='2'", T.List2WhereOrStr(new[] { "1", "2" }, "ID"));
            // With a null list the result is " 1=1 ", so a WHERE clause built around it stays
            // valid.
            Assert.Equal(" 1=1 ", T.List2WhereOrStr(null, "ID"));
        }

        [Fact]
        public void TempMeasuresWideCharactersTwice()
        {
            Assert.Equal("   ", T.GetSpace(3));
            // Each wide character counts as two columns, so two wide characters plus one letter
            // give 2 + 2 + 1 = 5 spaces.
            Assert.Equal("     ", T.GetSpace("中文a"));
            Assert.Equal(5, T.GetStringLength("中文a"));
            Assert.Equal("中文a  |", T.PadRightChi("中文a", 7) + "|");
            // A target width of 4 is below the string's width of 5, so the string is returned as
            // it is, not cut.
            Assert.Equal("中文a", T.PadRightChi("中文a", 4));
        }

        [Fact]
        public void TempSortsSearchesAndListsTables()
        {
            Assert.Equal(new[] { "a", "b", "c" }, T.SortList(new[] { "c", "a", "b" }));
            Assert.Null(T.SortList(null));
            Assert.Equal("apple", T.StrInList(new[] { "pear", "apple" }, "app"));
            // When no element matches, the result is an empty string, not null.
            Assert.Equal("", T.StrInList(new[] { "pear" }, "app"));
            Assert.True(T.IsStrInList(new[] { "x", "y" }, "y"));
            Assert.False(T.IsStrInList(new[] { "x", "y" }, "z"));

            var dt = new DataTable();
            dt.Columns.Add("K"); dt.Columns.Add("M");
            dt.Rows.Add("1", "one"); dt.Rows.Add("2", "two");
            Assert.Equal(new[] { "1", "2" }, T.DataTable2ListStr(dt, "K"));
            // Passing true adds one empty entry after the column's values.
            Assert.Equal(new[] { "1", "2", "" }, T.DataTable2ListStr(dt, "K", true));
            // Each row becomes its key and value joined by '|'.
            Assert.Equal(new[] { "1|one", "2|two" }, T.DataTable2ListStr(dt, "K", "M", false));
        }

        [Fact]
        public void ExceptionMgtLogsTheExceptionAndItsInnerOnes()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog",
                "Error" + DateTime.Today.ToString("yyyy-MM-dd") + ".txt");
            // The file is deleted first, so the assertions see only what this Publish call writes.
            if (File.Exists(file)) File.Delete(file);

            ExceptionMgt.Publish(new ApplicationException("outer failure",
                new InvalidOperationException("middle", new ArgumentException("innermost"))));

            string log = File.ReadAllText(file);
            Assert.Contains("Message: outer failure", log);
            // Each level of the exception chain gets its own numbered section, so two inner
            // exceptions produce sections 2) and 3).
            Assert.Contains("2) ****", log);
            Assert.Contains("InnerException:InvalidOperationException", log);
            Assert.Contains("3) ****", log);
            Assert.Contains("InnerException:ArgumentException", log);
            Assert.Contains("Message: innermost", log);

            // A web application's domain, outside any request: Mono's HttpRuntime takes its path from .appPath.
            AppDomain web = AppDomain.CreateDomain("web", null, new AppDomainSetup {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = Path.Combine(Path.GetTempPath(), "web.config") });
            // The path is set on the new domain before any code runs there, so HttpRuntime
            // resolves its application path to the temp directory.
            web.SetData(".appPath", Path.GetTempPath());
            try
            {
                // The callback runs inside the other domain. Static state is not shared between
                // domains, so the log folder is passed back through SetData and GetData.
                web.DoCallBack(PublishOutsideARequest);
                Assert.Contains("Message: background failure", File.ReadAllText(Path.Combine((string)web.GetData("log"), Path.GetFileName(file))));
            }
            finally { AppDomain.Unload(web); }
        }

        static void PublishOutsideARequest()
        {
            ExceptionMgt.Publish(new ApplicationException("background failure"));
            // The path is concatenated without a separator, which relies on AppDomainAppPath
            // ending with one.
            AppDomain.CurrentDomain.SetData("log", System.Web.HttpRuntime.AppDomainAppPath + "ErrorLog");
        }

        [Fact]
        public void MyDateGivesFirstAndLastDays()
        {
            var d = new DateTime(2024, 5, 17, 13, 0, 0);
            Assert.Equal(new DateTime(2024, 5, 1), MyDate.DayOfMonth(d, true));
            // In a leap year the last day of February is the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), MyDate.DayOfMonth(new DateTime(2024, 2, 3), false));
            Assert.Equal(new DateTime(2024, 4, 1), MyDate.DayOfQuarter(d, true));
            Assert.Equal(new DateTime(2024, 6, 30), MyDate.DayOfQuarter(d, false));
            // A date on the first day of a quarter still yields that quarter's last day.
            Assert.Equal(new DateTime(2024, 12, 31), MyDate.DayOfQuarter(new DateTime(2024, 10, 1), false));
            Assert.Equal(new DateTime(2024, 1, 1), MyDate.DayOfYear(d, true));
            Assert.Equal(new DateTime(2024, 12, 31), MyDate.DayOfYear(d, false));
        }

        [Fact]
        public void MyConfigKeepsSettingsInItsFile()
        {
            // A Guid file name keeps each run's settings apart.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var cfg = new MyConfig(path);
            Assert.Equal("blue", cfg.GetCfg("Theme", "blue"));
            // A missing key with no default returns "".
            Assert.Equal("", cfg.GetCfg("Theme"));

            cfg.SaveCfg("Theme", "red");
            cfg.SaveCfg("ShowTips", true);
            cfg.SaveCfg("theme", "it's green");
            // The lowercase "theme" replaced the earlier value, so keys match without regard to
            // case. A new MyConfig on the same path reads the value back, which shows SaveCfg
            // writes to the file at once.
            Assert.Equal("it's green", new MyConfig(path).GetCfg("Theme"));
            Assert.True(cfg.GetCfgBoolean("ShowTips", false));
            Assert.Equal("blue", cfg.GetCfg("Missing", "blue"));
            // For a value that is not a boolean, this call returns true, the same as the default
            // it was given.
            Assert.True(cfg.GetCfgBoolean("Theme", true));

            cfg.SaveCfg("ShowTips", false);
            Assert.False(cfg.GetCfgBoolean("ShowTips", true));
            File.Delete(path);
        }

        [Fact]
        public void ReadCSharpCodeMakesAHeaderFromTheTypeAndItsSummary()
        {
            var code = new ReadCSharpCode(new[]
            {
                "using System;",
                "namespace Shop.Orders",
                "{",
                "    /// <summary>",
                "    /// Keeps orders",
                "    /// and their lines",
                "    /// </summary>",
                "    public class OrderBook : BookBase",
                "    {",
                "    }",
                "}",
            });
            Assert.Equal("Shop.Orders", code.Namespace);
            Assert.Equal("OrderBook", code.ClassName);
            // Summary lines lose their "///" prefix and surrounding spaces, and the tag lines are
            // dropped.
            Assert.Equal(new[] { "Keeps orders", "and their lines" }, code.FunctionDesc);

            string note = code.GetHeaderNote(null);
            Assert.Contains("// ClassName:   Shop.Orders.OrderBook", note);
            // A description of more than one line continues on new lines that start with "//" and
            // spaces, aligned under the first line.
            Assert.Contains("// Function :   Keeps orders\n//              and their lines", note);
            Assert.Contains("// Editor   :   editor@mail.example", note);
            Assert.Contains("// Edit Date:   " + DateTime.Now.ToString("yyyy-MM-dd"), note);

            var bare = new ReadCSharpCode(new[] { "namespace A.B {", "enum Color:byte { Red }" });
            // With the brace on the same line as "namespace A.B", the namespace is not recognised
            // and comes back empty. The enum's name is still read without its ": byte" base.
            Assert.Equal("", bare.Namespace);
            Assert.Equal("Color", bare.ClassName);
            Assert.Empty(bare.FunctionDesc);
        }
    }
}
