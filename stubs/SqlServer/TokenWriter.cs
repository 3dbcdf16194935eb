// Stands in for Microsoft SQL Server: builds the TDS reply tokens (LOGINACK, COLMETADATA, ROW, DONE, ERROR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class TokenWriter
    {
        public const ushort DoneFinal = 0x0000;
        public const ushort DoneMore = 0x0001;
        public const ushort DoneError = 0x0002;
        public const ushort DoneCount = 0x0010;
        public const ushort DoneAttention = 0x0020;
        public const ushort CmdSelect = 0x00C1;

        // NVARCHAR(4000): max length in bytes.
        private const int MaxChars = 4000;

        private readonly MemoryStream buffer = new MemoryStream();

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        public void LoginAck()
        {
            byte[] name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
            buffer.WriteByte(0xAD);
            WriteUInt16(1 + 4 + 1 + name.Length + 4);
            buffer.WriteByte(0x01);
            // TDS 7.4, big-endian.
            buffer.WriteByte(0x74);
            buffer.WriteByte(0x00);
            buffer.WriteByte(0x00);
            buffer.WriteByte(0x04);
            buffer.WriteByte((byte)(name.Length / 2));
            buffer.Write(name, 0, name.Length);
            // Program version 15.0.2000.
            buffer.WriteByte(0x0F);
            buffer.WriteByte(0x00);
            buffer.WriteByte(0x07);
            buffer.WriteByte(0xD0);
        }

        public void Done(ushort status, ushort command, long rows)
        {
            buffer.WriteByte(0xFD);
            WriteUInt16(status);
            WriteUInt16(command);
            byte[] count = BitConverter.GetBytes(rows);
            buffer.Write(count, 0, 8);
        }

        public void Error(int number, byte severity, string message)
        {
            if (message == null)
            {
                message = "";
            }
            if (message.Length > MaxChars)
            {
                message = message.Substring(0, MaxChars);
            }
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("127.0.0.1");
            buffer.WriteByte(0xAA);
            WriteUInt16(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4);
            WriteInt32(number);
            buffer.WriteByte(1);
            buffer.WriteByte(severity);
            WriteUInt16(text.Length / 2);
            buffer.Write(text, 0, text.Length);
            // The server name is fixed, the procedure name is empty, and state and line number are
            // always 1, where SQL Server reports the real ones.
            buffer.WriteByte((byte)(server.Length / 2));
            buffer.Write(server, 0, server.Length);
            buffer.WriteByte(0);
            WriteInt32(1);
        }

        public void ColumnMetadata(IList<string> names)
        {
            buffer.WriteByte(0x81);
            WriteUInt16(names.Count);
            foreach (string column in names)
            {
                string name = column ?? "";
                if (name.Length > 255)
                {
                    name = name.Substring(0, 255);
                }
                WriteInt32(0);
                WriteUInt16(0x0001);
                // Every column is described as NVARCHAR(4000) with one fixed collation, whatever
                // its data, unlike SQL Server, which sends each column's own type.
                buffer.WriteByte(0xE7);
                WriteUInt16(MaxChars * 2);
                buffer.WriteByte(0x09);
                buffer.WriteByte(0x04);
                buffer.WriteByte(0xD0);
                buffer.WriteByte(0x00);
                buffer.WriteByte(0x34);
                byte[] bytes = Encoding.Unicode.GetBytes(name);
                buffer.WriteByte((byte)name.Length);
                buffer.Write(bytes, 0, bytes.Length);
            }
        }

        public void Row(IList<string> values)
        {
            buffer.WriteByte(0xD1);
            foreach (string value in values)
            {
                if (value == null)
                {
                    WriteUInt16(0xFFFF);
                    continue;
                }
                string text = value.Length > MaxChars ? value.Substring(0, MaxChars) : value;
                byte[] bytes = Encoding.Unicode.GetBytes(text);
                WriteUInt16(bytes.Length);
                buffer.Write(bytes, 0, bytes.Length);
            }
        }

        private void WriteUInt16(int value)
        {
            buffer.WriteByte((byte)value);
            buffer.WriteByte((byte)(value >> 8));
        }

        private void WriteInt32(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            buffer.Write(bytes, 0, 4);
        }
    }
}
