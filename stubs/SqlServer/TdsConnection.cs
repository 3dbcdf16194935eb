// Stands in for Microsoft SQL Server: one client connection speaking TDS 7.4 (pre-login, login, SQL batch, attention).
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// A message type other than the five handled here gets error 50000 with DONE_ERROR, and the
    /// connection stays open.
    /// </summary>
    internal sealed class TdsConnection
    {
        private const byte TypeSqlBatch = 0x01;
        private const byte TypeReply = 0x04;
        private const byte TypeAttention = 0x06;
        private const byte TypeLogin7 = 0x10;
        private const byte TypePreLogin = 0x12;
        private const byte StatusEom = 0x01;

        // Replies are cut into packets no larger than the smallest size a client may ask for.
        private const int MaxPacket = 4096;

        private readonly NetworkStream stream;
        private readonly CatalogStore catalogs;
        private readonly int spid;
        private Catalog catalog;

        public TdsConnection(Socket socket, CatalogStore catalogs, int spid)
        {
            this.stream = new NetworkStream(socket, false);
            this.catalogs = catalogs;
            this.spid = spid;
        }

        public void Run()
        {
            while (true)
            {
                byte type;
                byte[] payload = ReadMessage(out type);
                if (payload == null)
                {
                    return;
                }

                switch (type)
                {
                    case TypePreLogin:
                        Send(BuildPreLoginReply());
                        break;
                    case TypeLogin7:
                        if (!Login(payload))
                        {
                            return;
                        }
                        break;
                    case TypeSqlBatch:
                        Send(RunBatch(payload));
                        break;
                    case TypeAttention:
                        // A batch is answered in full before the next message is read, so nothing
                        // is cancelled. This sends only the DONE token with the attention bit,
                        // which SQL Server sends after cancelling the running request.
                        TokenWriter attention = new TokenWriter();
                        attention.Done(TokenWriter.DoneAttention, 0, 0);
                        Send(attention.ToArray());
                        break;
                    default:
                        TokenWriter unsupported = new TokenWriter();
                        unsupported.Error(50000, 16, "The SQL Server stand-in does not support TDS message type 0x" + type.ToString("X2") + ".");
                        unsupported.Done(TokenWriter.DoneError, 0, 0);
                        Send(unsupported.ToArray());
                        break;
                }
            }
        }

        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, 8))
                {
                    return null;
                }
                if (first)
                {
                    type = header[0];
                    first = false;
                }
                int length = (header[2] << 8) | header[3];
                if (length < 8)
                {
                    throw new InvalidDataException("Bad TDS packet length " + length);
                }
                byte[] body = new byte[length - 8];
                if (!ReadExactly(body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & StatusEom) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                // Packets are cut at MaxPacket whatever packet size the client asked for in
                // LOGIN7, whereas SQL Server uses the negotiated size.
                int chunk = Math.Min(MaxPacket - 8, payload.Length - offset);
                bool last = offset + chunk >= payload.Length;
                byte[] packet = new byte[chunk + 8];
                packet[0] = TypeReply;
                packet[1] = last ? StatusEom : (byte)0x00;
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId;
                packet[7] = 0;
                Buffer.BlockCopy(payload, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
                packetId++;
            }
            while (offset < payload.Length);
            stream.Flush();
        }

        private static byte[] BuildPreLoginReply()
        {
            // Options VERSION, ENCRYPTION (0x02: not supported), INSTOPT, THREADID (empty), MARS; then 0xFF.
            byte[][] data =
            {
                new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 }
            };
            MemoryStream reply = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                reply.WriteByte((byte)i);
                reply.WriteByte((byte)(offset >> 8));
                reply.WriteByte((byte)offset);
                reply.WriteByte((byte)(data[i].Length >> 8));
                reply.WriteByte((byte)data[i].Length);
                offset += data[i].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] item in data)
            {
                reply.Write(item, 0, item.Length);
            }
            return reply.ToArray();
        }

        private bool Login(byte[] payload)
        {
            // Only the database name is taken from LOGIN7. The user name and password are never
            // checked, so, unlike SQL Server, any login to a catalog that CatalogStore can open
            // succeeds.
            string database = ReadLoginField(payload, 68);
            if (database.Length == 0)
            {
                database = "master";
            }

            TokenWriter reply = new TokenWriter();
            try
            {
                catalog = catalogs.Open(database);
            }
            catch (Exception ex)
            {
                reply.Error(4060, 11, ex.Message);
                reply.Done(TokenWriter.DoneError, 0, 0);
                Send(reply.ToArray());
                return false;
            }

            reply.LoginAck();
            reply.Done(0, 0, 0);
            Send(reply.ToArray());
            return true;
        }

        private static string ReadLoginField(byte[] payload, int pairOffset)
        {
            if (payload.Length < pairOffset + 4)
            {
                return "";
            }
            int offset = payload[pairOffset] | (payload[pairOffset + 1] << 8);
            int chars = payload[pairOffset + 2] | (payload[pairOffset + 3] << 8);
            if (chars == 0 || offset + chars * 2 > payload.Length)
            {
                return "";
            }
            return Encoding.Unicode.GetString(payload, offset, chars * 2);
        }

        private byte[] RunBatch(byte[] payload)
        {
            // Skip ALL_HEADERS: a u32 total length that includes itself.
            int skip = 0;
            if (payload.Length >= 4)
            {
                int total = BitConverter.ToInt32(payload, 0);
                if (total >= 4 && total <= payload.Length)
                {
                    skip = total;
                }
            }
            string sql = Encoding.Unicode.GetString(payload, skip, payload.Length - skip);

            if (catalog == null)
            {
                TokenWriter error = new TokenWriter();
                error.Error(50000, 16, "Not logged in.");
                error.Done(TokenWriter.DoneError, 0, 0);
                return error.ToArray();
            }
            return catalog.Execute(sql);
        }
    }
}
