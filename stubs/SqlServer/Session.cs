// Part of the SQL Server stand-in: one client connection. Reads TDS messages (PRELOGIN, LOGIN7,
// SQL batch, transaction manager request, attention), runs each batch's statements on this
// connection's own SQLite connection and answers with TDS tokens.
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class Session
{
    private const byte SqlBatch = 0x01, Attention = 0x06, Reply = 0x04, TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;
    private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    private static long s_lastTransaction;

    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private readonly string _connectionString;
    private SqliteConnection _db;
    private int _packetSize = 4096;
    private bool _formatOnly;
    private long _transaction;

    public Session(TcpClient client, string connectionString)
    {
        _client = client;
        _stream = client.GetStream();
        _connectionString = connectionString;
    }

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte status, out byte[] body))
            {
                if ((status & 0x18) != 0) Reset((status & 0x08) != 0);
                switch (type)
                {
                    case PreLogin: Send(PreLoginReply()); break;
                    case Login7: Send(LoginReply(body)); break;
                    case SqlBatch: Send(RunBatch(Encoding.Unicode.GetString(body, HeadersLength(body), body.Length - HeadersLength(body)))); break;
                    case TransactionManager: Send(RunTransactionRequest(body)); break;
                    // SQL Server stops a running request on attention. Here each batch has already
                    // finished by the time the next message is read, so the reply is only a DONE
                    // with the attention bit.
                    case Attention: Send(Done(DoneAttention, 0, 0)); break;
                    default: Send(Failure(50000, "Unsupported request type " + type + ".")); break;
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        finally
        {
            _db?.Dispose();
            _client.Dispose();
        }
    }

    /// <summary>A connection taken again from the client's pool starts afresh; 0x10 asks to keep its transaction.</summary>
    private void Reset(bool endTransaction)
    {
        if (endTransaction && _transaction != 0)
        {
            Execute("ROLLBACK");
            _transaction = 0;
        }
        _formatOnly = false;
    }

    #region Packets
    private bool ReadMessage(out byte type, out byte status, out byte[] body)
    {
        var message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        status = 0;
        bool firstPacket = true;
        do
        {
            if (!ReadExactly(header, 8)) { body = null; return false; }
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            byte[] data = new byte[length - 8];
            if (!ReadExactly(data, data.Length)) { body = null; return false; }
            message.Write(data);
            if (firstPacket) { type = header[0]; status = header[1]; firstPacket = false; }
        } while ((header[1] & 0x01) == 0);
        body = message.ToArray();
        return true;
    }

    private bool ReadExactly(byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = _stream.Read(buffer, read, count - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    private void Send(byte[] tokens)
    {
        int room = _packetSize - 8, offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(room, tokens.Length - offset);
            byte[] packet = new byte[length + 8];
            packet[0] = Reply;
            packet[1] = (byte)(offset + length == tokens.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = packetId++;
            Array.Copy(tokens, offset, packet, 8, length);
            _stream.Write(packet);
            offset += length;
        } while (offset < tokens.Length);
    }

    /// <summary>The length of the ALL_HEADERS block that starts a batch or transaction request.</summary>
    private static int HeadersLength(byte[] body) => BinaryPrimitives.ReadInt32LittleEndian(body);
    #endregion

    #region Login
    private static byte[] PreLoginReply()
    {
        // options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS, then the data
        var w = new Tokens();
        int data = 5 * 5 + 1;
        (byte option, int length)[] options = { (0, 6), (1, 1), (2, 1), (3, 0), (4, 1) };
        foreach (var (option, length) in options)
        {
            w.Byte(option);
            w.UInt16BigEndian(data);
            w.UInt16BigEndian(length);
            data += length;
        }
        w.Byte(0xFF);
        w.Bytes(15, 0, 0x07, 0xD0, 0, 0);
        w.Bytes(0x02, 0x00, 0x00);
        return w.ToArray();
    }

    private byte[] LoginReply(byte[] login)
    {
        _packetSize = Math.Clamp(BinaryPrimitives.ReadInt32LittleEndian(login.AsSpan(8)), 512, 32767);
        // The user name and password in LOGIN7 are never read, so every login succeeds, unlike SQL
        // Server, which checks them.
        string database = LoginString(login, 68);
        if (database.Length == 0) database = "master";
        // Whatever database the login names, every session opens the same SQLite file, and the
        // name is only echoed back in the ENVCHANGE.
        _db = new SqliteConnection(_connectionString);
        _db.Open();

        var w = new Tokens();
        w.EnvChange(1, database, "master");
        w.Byte(0xAD);
        byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
        w.UInt16(1 + 4 + 1 + name.Length + 4);
        w.Bytes(1, 0x74, 0x00, 0x00, 0x04);
        w.Byte((byte)(name.Length / 2));
        w.Bytes(name);
        w.Bytes(15, 0, 0x07, 0xD0);
        w.EnvChange(4, _packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.Bytes(Done(0, 0, 0));
        return w.ToArray();
    }

    /// <summary>A LOGIN7 string whose offset and length in characters stand at the given position.</summary>
    private static string LoginString(byte[] login, int at)
    {
        int offset = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(at));
        int length = BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(at + 2));
        return Encoding.Unicode.GetString(login, offset, length * 2);
    }
    #endregion

    #region Transactions
    private byte[] RunTransactionRequest(byte[] body)
    {
        int request = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(HeadersLength(body)));
        var w = new Tokens();
        try
        {
            switch (request)
            {
                case 5: // TM_BEGIN_XACT
                    if (_transaction != 0) throw new InvalidOperationException("A transaction is already open on this connection.");
                    Execute("BEGIN");
                    _transaction = Interlocked.Increment(ref s_lastTransaction);
                    w.TransactionChange(8, _transaction, 0);
                    break;
                case 7: // TM_COMMIT_XACT
                case 8: // TM_ROLLBACK_XACT
                    if (_transaction == 0) throw new InvalidOperationException("There is no open transaction to end.");
                    Execute(request == 7 ? "COMMIT" : "ROLLBACK");
                    w.TransactionChange((byte)(request == 7 ? 9 : 10), 0, _transaction);
                    _transaction = 0;
                    break;
                default:
                    throw new NotSupportedException("Transaction manager request " + request + " is not supported.");
            }
            w.Bytes(Done(0, 0, 0));
        }
        catch (Exception e) when (e is SqliteException || e is InvalidOperationException || e is NotSupportedException)
        {
            w.Bytes(Failure(3902, e.Message));
        }
        return w.ToArray();
    }

    private void Execute(string sql)
    {
        using var command = _db.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }
    #endregion

    #region Batches
    private byte[] RunBatch(string batch)
    {
        List<string> statements;
        try
        {
            statements = TSql.Split(batch);
        }
        catch (FormatException e)
        {
            return Failure(105, e.Message);
        }
        if (statements.Count == 0) return Done(0, 0, 0);
        var w = new Tokens();
        for (int i = 0; i < statements.Count; i++)
        {
            ushort more = i + 1 < statements.Count ? DoneMore : (ushort)0;
            try
            {
                w.Bytes(RunStatement(statements[i], more));
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is NotSupportedException || e is InvalidOperationException)
            {
                // The batch stops at the first failing statement, whose error the client raises.
                w.Bytes(Failure(50000, e.Message + " (statement: " + statements[i] + ")"));
                // SQL Server goes on after statement-level errors such as a constraint violation;
                // here every error ends the batch.
                break;
            }
        }
        return w.ToArray();
    }

    private byte[] RunStatement(string statement, ushort more)
    {
        string verb = statement.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries)[0].ToUpperInvariant();
        if (verb == "SET")
        {
            string[] words = statement.ToUpperInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Of all SET options only FMTONLY has an effect; the others are accepted and ignored,
            // where SQL Server applies them.
            if (words.Length == 3 && words[1] == "FMTONLY") _formatOnly = words[2] == "ON";
            return Done(more, 0, 0);
        }
        bool query = verb == "SELECT" || verb == "WITH";
        if (_formatOnly && !query) return Done(more, 0, 0);

        using var command = _db.CreateCommand();
        command.CommandText = TSql.ToSqlite(statement);
        using SqliteDataReader reader = command.ExecuteReader();
        if (reader.FieldCount == 0 || !query)
        {
            while (reader.Read()) { }
            reader.Close();
            bool counted = verb == "INSERT" || verb == "UPDATE" || verb == "DELETE";
            return Done((ushort)(more | (counted ? DoneCount : 0)), 0, counted ? Math.Max(reader.RecordsAffected, 0) : 0);
        }

        var columns = new Column[reader.FieldCount];
        for (int c = 0; c < columns.Length; c++)
            columns[c] = new Column(reader.GetName(c), reader.GetDataTypeName(c));
        var rows = new List<object[]>();
        while (!_formatOnly && reader.Read())
        {
            object[] row = new object[columns.Length];
            reader.GetValues(row);
            rows.Add(row);
        }
        for (int c = 0; c < columns.Length; c++) columns[c].Settle(rows, c);

        var w = new Tokens();
        w.Byte(0x81);
        w.UInt16(columns.Length);
        foreach (Column column in columns) column.WriteMetadata(w);
        foreach (object[] row in rows)
        {
            w.Byte(0xD1);
            for (int c = 0; c < columns.Length; c++) columns[c].WriteValue(w, row[c]);
        }
        w.Bytes(Done((ushort)(more | DoneCount), 0xC1, rows.Count));
        return w.ToArray();
    }
    #endregion

    #region Tokens
    private static byte[] Done(ushort status, ushort command, long rows)
    {
        var w = new Tokens();
        w.Byte(0xFD);
        w.UInt16(status);
        w.UInt16(command);
        w.Int64(rows);
        return w.ToArray();
    }

    /// <summary>An ERROR token, which the client raises as SqlException, and the DONE that ends the reply with its error bit.</summary>
    private static byte[] Failure(int number, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message.Length > 4000 ? message.Substring(0, 4000) : message);
        byte[] server = Encoding.Unicode.GetBytes("standin");
        var w = new Tokens();
        w.Byte(0xAA);
        w.UInt16(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4);
        w.Int32(number);
        // Every error goes out with state 1 and class 16, whatever its cause, where SQL Server
        // sends the error's own state and severity.
        w.Bytes(1, 16);
        w.UInt16(text.Length / 2);
        w.Bytes(text);
        w.Byte((byte)(server.Length / 2));
        w.Bytes(server);
        w.Byte(0);
        w.Int32(1);
        w.Bytes(Done(DoneError, 0, 0));
        return w.ToArray();
    }

    /// <summary>A result column: its TDS type is settled from SQLite's declared type, else from the values.</summary>
    private sealed class Column
    {
        private enum Kind { Int, BigInt, Float, DateTime, Text, Binary }
        private readonly string _name;
        private readonly string _declared;
        private Kind _kind;

        public Column(string name, string declared)
        {
            _name = name;
            _declared = (declared ?? "").ToLowerInvariant();
        }

        public void Settle(List<object[]> rows, int ordinal)
        {
            _kind = _declared.Contains("date") || _declared.Contains("time") ? Kind.DateTime
                : _declared.Contains("char") || _declared.Contains("text") ? Kind.Text
                : _declared.Contains("bigint") ? Kind.BigInt
                : _declared.Contains("int") ? Kind.Int
                : _declared.Contains("real") || _declared.Contains("float") || _declared.Contains("double") ? Kind.Float
                : _declared.Contains("binary") || _declared.Contains("image") || _declared.Contains("blob") ? Kind.Binary
                : Kind.Text;
            // An expression has no declared type (SQLite then names the first value's class, or
            // BLOB for NULL): where the values disagree with it, they decide.
            object sample = rows.Select(r => r[ordinal]).FirstOrDefault(v => v != null && v is not DBNull);
            if (_kind is Kind.Int or Kind.Float or Kind.Binary && sample != null)
                _kind = sample is long ? Kind.Int : sample is double ? Kind.Float : sample is byte[] ? Kind.Binary : Kind.Text;
            if (_kind == Kind.Binary && sample == null && _declared == "blob")
                _kind = Kind.Text;
            if (_kind == Kind.Int && rows.Any(r => r[ordinal] is long n && (n < int.MinValue || n > int.MaxValue)))
                _kind = Kind.BigInt;
        }

        public void WriteMetadata(Tokens w)
        {
            w.Int32(0);
            // Every column is flagged nullable, whether or not its table allows NULL.
            w.UInt16(0x0001);
            // Columns are sent as only six types, text always as nvarchar(max) and binary as
            // varbinary(max), not as their declared SQL Server type and length.
            switch (_kind)
            {
                case Kind.Int: w.Bytes(0x26, 4); break;
                case Kind.BigInt: w.Bytes(0x26, 8); break;
                case Kind.Float: w.Bytes(0x6D, 8); break;
                case Kind.DateTime: w.Bytes(0x6F, 8); break;
                case Kind.Text: w.Bytes(0xE7, 0xFF, 0xFF); w.Bytes(Collation); break;
                case Kind.Binary: w.Bytes(0xA5, 0xFF, 0xFF); break;
            }
            byte[] name = Encoding.Unicode.GetBytes(_name);
            w.Byte((byte)(name.Length / 2));
            w.Bytes(name);
        }

        public void WriteValue(Tokens w, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (_kind)
            {
                case Kind.Int:
                case Kind.BigInt:
                    if (isNull) { w.Byte(0); break; }
                    long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    if (_kind == Kind.Int) { w.Byte(4); w.Int32(checked((int)number)); }
                    else { w.Byte(8); w.Int64(number); }
                    break;
                case Kind.Float:
                    if (isNull) { w.Byte(0); break; }
                    w.Byte(8);
                    w.Int64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(value, CultureInfo.InvariantCulture)));
                    break;
                case Kind.DateTime:
                    if (isNull) { w.Byte(0); break; }
                    DateTime time = value as string is string text
                        ? DateTime.Parse(TSql.DateLiteral(text), CultureInfo.InvariantCulture)
                        : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                    w.Byte(8);
                    w.Int32((time.Date - new DateTime(1900, 1, 1)).Days);
                    w.Int32((int)Math.Round(time.TimeOfDay.Ticks / (double)TimeSpan.TicksPerSecond * 300));
                    break;
                case Kind.Text:
                    w.Plp(isNull ? null : Encoding.Unicode.GetBytes(value is byte[] raw ? Encoding.UTF8.GetString(raw) : Convert.ToString(value, CultureInfo.InvariantCulture)));
                    break;
                case Kind.Binary:
                    w.Plp(isNull ? null : value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)));
                    break;
            }
        }
    }
    #endregion
}
