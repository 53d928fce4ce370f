// Part of the SQL Server stand-in: splits a T-SQL batch into statements and rewrites the T-SQL
// forms that this project's code writes into SQLite's: SELECT TOP n, + joining strings, identity
// columns, (max) lengths, 0x binary literals and month/day/year datetime literals. Character
// columns that it creates compare without regard to case, as SQL Server's default collation does.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public static class TSql
{
    /// <summary>A piece of a statement: a string literal (text without quotes) or plain SQL.</summary>
    private sealed record Piece(bool Literal, string Text);

    /// <summary>The batch's statements, split at semicolons outside literals and comments.</summary>
    public static List<string> Split(string batch)
    {
        var statements = new List<string>();
        var current = new StringBuilder();
        for (int i = 0; i < batch.Length; i++)
        {
            char c = batch[i];
            if (c == '\'')
            {
                int end = LiteralEnd(batch, i);
                current.Append(batch, i, end - i);
                i = end - 1;
            }
            else if (c == '-' && i + 1 < batch.Length && batch[i + 1] == '-')
            {
                while (i < batch.Length && batch[i] != '\n') i++;
                current.Append('\n');
            }
            else if (c == ';')
            {
                Add(statements, current);
            }
            else if ((c == 'S' || c == 's') && (i == 0 || !IsWordChar(batch[i - 1])) && SessionOption.IsMatch(batch, i))
            {
                // T-SQL needs no semicolon before a statement: SqlClient sends "query SET FMTONLY OFF".
                Add(statements, current);
                current.Append(c);
            }
            else current.Append(c);
        }
        Add(statements, current);
        return statements;
    }

    private static readonly Regex SessionOption = new(@"\GSET\s+\w+\s+(ON|OFF)\b", RegexOptions.IgnoreCase);

    private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

    private static void Add(List<string> statements, StringBuilder current)
    {
        string s = current.ToString().Trim();
        if (s.Length > 0) statements.Add(s);
        current.Clear();
    }

    /// <summary>Index just past the literal that starts at quote; '' inside stands for one quote.</summary>
    private static int LiteralEnd(string sql, int quote)
    {
        int i = quote + 1;
        while (i < sql.Length)
        {
            if (sql[i] == '\'')
            {
                if (i + 1 < sql.Length && sql[i + 1] == '\'') { i += 2; continue; }
                return i + 1;
            }
            i++;
        }
        throw new FormatException("Unclosed quotation mark after the character string '" + sql.Substring(quote + 1) + "'.");
    }

    private static List<Piece> Pieces(string statement)
    {
        var pieces = new List<Piece>();
        int start = 0;
        for (int i = 0; i < statement.Length; i++)
        {
            if (statement[i] != '\'') continue;
            int end = LiteralEnd(statement, i);
            int plainEnd = i;
            if (plainEnd > start && (statement[plainEnd - 1] == 'N' || statement[plainEnd - 1] == 'n')
                && (plainEnd - 1 == start || !IsWordChar(statement[plainEnd - 2])))
                plainEnd--; // N'...' is a Unicode literal, which SQLite's text already is
            pieces.Add(new Piece(false, statement.Substring(start, plainEnd - start)));
            pieces.Add(new Piece(true, statement.Substring(i + 1, end - i - 2).Replace("''", "'")));
            start = end;
            i = end - 1;
        }
        pieces.Add(new Piece(false, statement.Substring(start)));
        return pieces;
    }

    private static readonly Regex Top = new(@"^(\s*select\s+(?:distinct\s+)?)top\s+\(?(\d+)\)?\s", RegexOptions.IgnoreCase);
    private static readonly Regex Identity = new(@"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null)?\s+primary\s+key", RegexOptions.IgnoreCase);
    private static readonly Regex MaxLength = new(@"\(\s*max\s*\)", RegexOptions.IgnoreCase);
    private static readonly Regex CreateTable = new(@"^\s*create\s+table\b", RegexOptions.IgnoreCase);
    private static readonly Regex CharacterType = new(@"\b(n?varchar|n?char|n?text)\b(\s*\(\s*\d+\s*\))?", RegexOptions.IgnoreCase);
    private static readonly Regex Binary = new(@"\b0x([0-9A-Fa-f]*)\b");
    private static readonly Regex MonthDayYear = new(@"^(\d{1,2})/(\d{1,2})/(\d{4}) (\d{1,2}):(\d{2}):(\d{2})(?: ?([AaPp][Mm]))?$");

    /// <summary>The statement in SQLite's dialect.</summary>
    public static string ToSqlite(string statement)
    {
        List<Piece> pieces = Pieces(statement);
        string limit = null;
        bool creatingTable = CreateTable.IsMatch(pieces[0].Text);
        var sql = new StringBuilder();
        for (int p = 0; p < pieces.Count; p++)
        {
            Piece piece = pieces[p];
            if (piece.Literal)
            {
                sql.Append('\'').Append(DateLiteral(piece.Text).Replace("'", "''")).Append('\'');
                continue;
            }
            string text = piece.Text;
            if (p == 0)
            {
                Match top = Top.Match(text);
                if (top.Success)
                {
                    limit = top.Groups[2].Value;
                    text = top.Groups[1].Value + text.Substring(top.Length);
                }
            }
            text = Identity.Replace(text, "INTEGER PRIMARY KEY AUTOINCREMENT");
            text = MaxLength.Replace(text, "");
            if (creatingTable) text = CharacterType.Replace(text, "$0 COLLATE NOCASE");
            text = Binary.Replace(text, m => "X'" + m.Groups[1].Value + "'");
            text = JoinStrings(text, p > 0 && pieces[p - 1].Literal, p + 1 < pieces.Count && pieces[p + 1].Literal);
            sql.Append(text);
        }
        if (limit != null) sql.Append(" LIMIT ").Append(limit);
        return sql.ToString();
    }

    /// <summary>
    /// T-SQL joins strings with +; SQLite's + would add them as numbers. A + whose neighbour is a
    /// string literal joins strings, so it becomes ||.
    /// </summary>
    private static string JoinStrings(string text, bool literalBefore, bool literalAfter)
    {
        if (literalBefore)
        {
            int i = 0;
            while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
            if (i < text.Length && text[i] == '+') text = text.Substring(0, i) + "||" + text.Substring(i + 1);
        }
        if (literalAfter)
        {
            int i = text.Length - 1;
            while (i >= 0 && char.IsWhiteSpace(text[i])) i--;
            if (i >= 0 && text[i] == '+') text = text.Substring(0, i) + "||" + text.Substring(i + 1);
        }
        return text;
    }

    /// <summary>
    /// A literal written as SQL Server's us_english reads dates (month/day/year, what
    /// DateTime.ToString() gives in the invariant and en-US cultures) is stored as
    /// yyyy-MM-dd HH:mm:ss, so that dates compare and sort by time. Other text stays.
    /// </summary>
    public static string DateLiteral(string text)
    {
        Match m = MonthDayYear.Match(text);
        if (!m.Success) return text;
        int hour = int.Parse(m.Groups[4].Value);
        string ampm = m.Groups[7].Value.ToUpperInvariant();
        if (ampm == "PM" && hour < 12) hour += 12;
        if (ampm == "AM" && hour == 12) hour = 0;
        try
        {
            var date = new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value),
                hour, int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value));
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        catch (ArgumentOutOfRangeException)
        {
            return text;
        }
    }
}
