// Stand-in for SQL Server: TDS packet framing, payload reading and token writing (MS-TDS 7.4).
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One client message: the packet type, the status of its first packet and the joined payload.</summary>
    public sealed class TdsMessage
    {
        public byte Type;
        public byte Status;
        public byte[] Payload;
    }

    /// <summary>Reads whole messages (packets up to the one marked end-of-message) from the socket stream.</summary>
    public sealed class TdsPacketReader
    {
        private readonly Stream stream;

        public TdsPacketReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>Returns null when the client has closed the connection.</summary>
        public TdsMessage Read()
        {
            var payload = new MemoryStream();
            var header = new byte[8];
            TdsMessage message = null;
            while (true)
            {
                if (!ReadExactly(header, 8))
                {
                    return null;
                }
                int length = (header[2] << 8) | header[3];
                var body = new byte[Math.Max(0, length - 8)];
                if (!ReadExactly(body, body.Length))
                {
                    return null;
                }
                if (message == null)
                {
                    message = new TdsMessage { Type = header[0], Status = header[1] };
                }
                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message.Payload = payload.ToArray();
                    return message;
                }
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }
    }

    /// <summary>Little-endian reader over one message payload.</summary>
    public sealed class TdsPayload
    {
        private readonly byte[] data;
        public int Position;

        public TdsPayload(byte[] data)
        {
            this.data = data;
        }

        public bool AtEnd => Position >= data.Length;
        public byte[] Data => data;

        public byte Byte() => data[Position++];

        public ushort UInt16()
        {
            ushort v = BitConverter.ToUInt16(data, Position);
            Position += 2;
            return v;
        }

        public int Int32()
        {
            int v = BitConverter.ToInt32(data, Position);
            Position += 4;
            return v;
        }

        public long Int64()
        {
            long v = BitConverter.ToInt64(data, Position);
            Position += 8;
            return v;
        }

        public byte[] Bytes(int count)
        {
            var v = new byte[count];
            Buffer.BlockCopy(data, Position, v, 0, count);
            Position += count;
            return v;
        }

        public string Unicode(int chars)
        {
            string v = Encoding.Unicode.GetString(data, Position, chars * 2);
            Position += chars * 2;
            return v;
        }

        public string BVarChar() => Unicode(Byte());

        /// <summary>Skips the ALL_HEADERS block that starts SQL batch, RPC and transaction requests.</summary>
        public void SkipAllHeaders()
        {
            int total = BitConverter.ToInt32(data, Position);
            Position += total;
        }

        /// <summary>Reads a partially length-prefixed (PLP) value; null for a PLP NULL.</summary>
        public byte[] Plp()
        {
            ulong total = (ulong)Int64();
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var buffer = new MemoryStream();
            while (true)
            {
                int chunk = Int32();
                if (chunk == 0)
                {
                    return buffer.ToArray();
                }
                buffer.Write(data, Position, chunk);
                Position += chunk;
            }
        }
    }

    /// <summary>Collects response tokens and sends them as tabular-result packets.</summary>
    public sealed class TdsWriter
    {
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with the case-insensitive flags, sort id 52.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly Stream stream;
        private readonly MemoryStream buffer = new MemoryStream();
        public int PacketSize = 4096;

        public TdsWriter(Stream stream)
        {
            this.stream = stream;
        }

        public void Byte(byte v) => buffer.WriteByte(v);
        public void UInt16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void Int32(int v) => Bytes(BitConverter.GetBytes(v));
        public void UInt32(uint v) => Bytes(BitConverter.GetBytes(v));
        public void Int64(long v) => Bytes(BitConverter.GetBytes(v));
        public void Double(double v) => Bytes(BitConverter.GetBytes(v));
        public void Bytes(byte[] v) => buffer.Write(v, 0, v.Length);
        public void Bytes(byte[] v, int count) => buffer.Write(v, 0, count);

        public void BVarChar(string s)
        {
            s = s ?? "";
            if (s.Length > 255)
            {
                s = s.Substring(0, 255);
            }
            Byte((byte)s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarChar(string s)
        {
            s = s ?? "";
            UInt16(s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>Writes a PLP value in one chunk; null writes the PLP NULL marker.</summary>
        public void Plp(byte[] v)
        {
            if (v == null)
            {
                Int64(-1);
                return;
            }
            Int64(v.Length);
            if (v.Length > 0)
            {
                Int32(v.Length);
                Bytes(v);
            }
            Int32(0);
        }

        public void Done(byte token, int status, int curCmd, long count)
        {
            Byte(token);
            UInt16(status);
            UInt16(curCmd);
            Int64(count);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            byte[] n = Encoding.Unicode.GetBytes(newValue ?? "");
            byte[] o = Encoding.Unicode.GetBytes(oldValue ?? "");
            Byte(0xE3);
            UInt16(3 + n.Length + o.Length);
            Byte(type);
            Byte((byte)(n.Length / 2));
            Bytes(n);
            Byte((byte)(o.Length / 2));
            Bytes(o);
        }

        public void EnvChangeBinary(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UInt16(3 + newValue.Length + oldValue.Length);
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte((byte)oldValue.Length);
            Bytes(oldValue);
        }

        public void Error(int number, string message, byte severity = 16)
        {
            byte[] msg = Encoding.Unicode.GetBytes(message);
            // The server name in every error is fixed in this stub. The real server sends its own
            // instance name.
            byte[] server = Encoding.Unicode.GetBytes("StandIn");
            Byte(0xAA);
            UInt16(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + 4);
            Int32(number);
            Byte(1);
            Byte(severity);
            UInt16(msg.Length / 2);
            Bytes(msg);
            Byte((byte)(server.Length / 2));
            Bytes(server);
            // The procedure name is always empty and the line number always 1 here. The real
            // server reports the procedure and the line where the error arose.
            Byte(0);
            Int32(1);
        }

        /// <summary>Sends the collected tokens as one message of the given packet type.</summary>
        public void Flush(byte type = 0x04)
        {
            byte[] data = buffer.ToArray();
            buffer.SetLength(0);
            int chunk = PacketSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(chunk, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // Header bytes 4 and 5 stay zero in every packet of this stub. The real server
                // puts the session's process id there.
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            }
            while (offset < data.Length);
            stream.Flush();
        }
    }
}
