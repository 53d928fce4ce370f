// Part of the SQL Server stand-in: writes the little-endian values and token pieces of TDS replies.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn;

public sealed class Tokens
{
    private readonly MemoryStream _data = new();

    public void Byte(byte b) => _data.WriteByte(b);

    public void Bytes(params byte[] bytes) => _data.Write(bytes);

    public void UInt16(int value)
    {
        Span<byte> b = stackalloc byte[2];
        BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)value);
        _data.Write(b);
    }

    public void UInt16BigEndian(int value)
    {
        Span<byte> b = stackalloc byte[2];
        BinaryPrimitives.WriteUInt16BigEndian(b, (ushort)value);
        _data.Write(b);
    }

    public void Int32(int value)
    {
        Span<byte> b = stackalloc byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(b, value);
        _data.Write(b);
    }

    public void Int64(long value)
    {
        Span<byte> b = stackalloc byte[8];
        BinaryPrimitives.WriteInt64LittleEndian(b, value);
        _data.Write(b);
    }

    /// <summary>ENVCHANGE whose new and old values are B_VARCHAR strings (database, packet size).</summary>
    public void EnvChange(byte type, string newValue, string oldValue)
    {
        byte[] n = Encoding.Unicode.GetBytes(newValue), o = Encoding.Unicode.GetBytes(oldValue);
        Byte(0xE3);
        UInt16(1 + 1 + n.Length + 1 + o.Length);
        Byte(type);
        Byte((byte)(n.Length / 2));
        Bytes(n);
        Byte((byte)(o.Length / 2));
        Bytes(o);
    }

    /// <summary>ENVCHANGE for begin (8), commit (9) or rollback (10): 8-byte descriptors, 0 for none.</summary>
    public void TransactionChange(byte type, long newDescriptor, long oldDescriptor)
    {
        int length = 1 + 1 + (newDescriptor != 0 ? 8 : 0) + 1 + (oldDescriptor != 0 ? 8 : 0);
        Byte(0xE3);
        UInt16(length);
        Byte(type);
        foreach (long descriptor in new[] { newDescriptor, oldDescriptor })
        {
            Byte((byte)(descriptor != 0 ? 8 : 0));
            if (descriptor != 0) Int64(descriptor);
        }
    }

    /// <summary>A (max) value as partially length-prefixed chunks; null is the PLP null.</summary>
    public void Plp(byte[] value)
    {
        if (value == null) { Int64(-1); return; }
        Int64(value.Length);
        if (value.Length > 0)
        {
            Int32(value.Length);
            Bytes(value);
        }
        Int32(0);
    }

    public byte[] ToArray() => _data.ToArray();
}
