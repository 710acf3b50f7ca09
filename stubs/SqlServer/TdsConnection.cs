// Stand-in for SQL Server: one client connection: PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql, transactions, attention.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    public sealed class TdsConnection
    {
        private const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        private readonly TcpClient client;
        private readonly DatabaseRegistry registry;
        private TdsWriter writer;
        private Session session;
        private long transactionId;

        public TdsConnection(TcpClient client, DatabaseRegistry registry)
        {
            this.client = client;
            this.registry = registry;
        }

        public void Run()
        {
            try
            {
                var stream = client.GetStream();
                var reader = new TdsPacketReader(stream);
                writer = new TdsWriter(stream);
                TdsMessage message;
                while ((message = reader.Read()) != null)
                {
                    // Status 0x08 / 0x10: the pooled connection is handed to a new user (sp_reset_connection).
                    if ((message.Status & 0x18) != 0 && session != null)
                    {
                        session.Reset();
                    }
                    var payload = new TdsPayload(message.Payload);
                    switch (message.Type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(payload)) return; break;
                        case 0x01: Batch(payload); break;
                        case 0x03: Rpc(payload); break;
                        case 0x0E: TransactionRequest(payload); break;
                        case 0x06:
                            // Requests run to the end before the next packet is read, so an attention is only acknowledged.
                            writer.Done(0xFD, DoneAttention, 0, 0);
                            writer.Flush();
                            break;
                        default:
                            writer.Error(40000, "Unsupported TDS message type " + message.Type + ".", 20);
                            writer.Done(0xFD, DoneError, 0, 0);
                            writer.Flush();
                            return;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Connection failed: " + e);
            }
            finally
            {
                session?.Dispose();
                client.Close();
            }
        }

        /// <summary>Answers with version 16.0 and ENCRYPT_NOT_SUP, so the client sends the login without TLS.</summary>
        private void PreLogin()
        {
            var options = new List<(byte Token, byte[] Data)>
            {
                (0x00, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }), // VERSION
                (0x01, new byte[] { 0x02 }),                     // ENCRYPTION: not supported
                (0x02, new byte[] { 0x00 }),                     // INSTOPT
                (0x03, new byte[0]),                             // THREADID
                (0x04, new byte[] { 0x00 }),                     // MARS off
            };
            int offset = options.Count * 5 + 1;
            foreach (var (token, data) in options)
            {
                writer.Byte(token);
                writer.Byte((byte)(offset >> 8));
                writer.Byte((byte)offset);
                writer.Byte(0);
                writer.Byte((byte)data.Length);
                offset += data.Length;
            }
            writer.Byte(0xFF);
            foreach (var (_, data) in options)
            {
                writer.Bytes(data);
            }
            writer.Flush();
        }

        /// <summary>LOGIN7: any user is accepted; the database named in the login becomes current.</summary>
        private bool Login(TdsPayload p)
        {
            byte[] d = p.Data;
            string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
            int packetSize = BitConverter.ToInt32(d, 8);
            string host = Field(36), user = Field(40), database = Field(68);
            try
            {
                string name = registry.Ensure(string.IsNullOrEmpty(database) ? registry.AddressDb : database);
                session = new Session(registry, name, user, host);
            }
            catch (SqlError e)
            {
                writer.Error(4060, "Cannot open database \"" + database + "\" requested by the login. " + e.Message, 11);
                writer.Done(0xFD, DoneError, 0, 0);
                writer.Flush();
                return false;
            }
            writer.EnvChange(1, session.CurrentDatabase, "master");
            writer.EnvChangeBinary(7, TdsWriter.Collation, new byte[0]);
            writer.EnvChange(2, "us_english", "");
            byte[] progName = Encoding.Unicode.GetBytes("SQL Server stand-in");
            writer.Byte(0xAD);
            writer.UInt16(1 + 4 + 1 + progName.Length + 4);
            writer.Byte(1);
            writer.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            writer.Byte((byte)(progName.Length / 2));
            writer.Bytes(progName);
            writer.Bytes(new byte[] { 16, 0, 0x03, 0xE8 });
            writer.EnvChange(4, packetSize.ToString(), writer.PacketSize.ToString());
            writer.Done(0xFD, 0, 0, 0);
            writer.Flush();
            if (packetSize >= 512 && packetSize <= 32767)
            {
                writer.PacketSize = packetSize;
            }
            return true;
        }

        private void Batch(TdsPayload p)
        {
            p.SkipAllHeaders();
            string sql = p.Unicode((p.Data.Length - p.Position) / 2);
            WriteResults(session.ExecuteBatch(sql, null), false);
        }

        /// <summary>RPC: only sp_executesql (by id 10 or by name), with its statement, declarations and typed values.</summary>
        private void Rpc(TdsPayload p)
        {
            p.SkipAllHeaders();
            int nameLength = p.UInt16();
            string proc = nameLength == 0xFFFF ? (p.UInt16() == 10 ? "sp_executesql" : "(procedure id)") : p.Unicode(nameLength);
            p.UInt16();
            var values = new List<KeyValuePair<string, object>>();
            try
            {
                while (!p.AtEnd && p.Data[p.Position] != 0x80 && p.Data[p.Position] != 0xFF)
                {
                    string name = p.BVarChar();
                    p.Byte();
                    values.Add(new KeyValuePair<string, object>(name, ReadValue(p)));
                }
                if (!string.Equals(proc, "sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0 || !(values[0].Value is string))
                {
                    throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
                }
            }
            catch (SqlError e)
            {
                WriteResults(new BatchResult { Error = e }, true);
                return;
            }
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++)
            {
                parameters[values[i].Key] = values[i].Value;
            }
            WriteResults(session.ExecuteBatch((string)values[0].Value, parameters), true);
        }

        /// <summary>Transaction manager request (SqlConnection.BeginTransaction, Commit, Rollback).</summary>
        private void TransactionRequest(TdsPayload p)
        {
            p.SkipAllHeaders();
            int request = p.UInt16();
            try
            {
                byte[] descriptor = BitConverter.GetBytes(transactionId);
                // Only begin, commit and rollback are served here. A save request (9) ends in
                // error 40000 in this stub, as do the other request types. The real server answers
                // a save request by setting a savepoint.
                switch (request)
                {
                    case 5:
                        // The isolation level and transaction name that follow a begin request are
                        // not read here. The real server applies the requested isolation level to
                        // the new transaction.
                        session.Begin();
                        descriptor = BitConverter.GetBytes(++transactionId);
                        writer.EnvChangeBinary(8, descriptor, new byte[0]);
                        break;
                    case 7:
                        // A commit request's flag asking to begin a new transaction at once is not
                        // read here. The real server starts that transaction right after
                        // committing.
                        session.Commit();
                        writer.EnvChangeBinary(9, new byte[0], descriptor);
                        break;
                    case 8:
                        session.Rollback();
                        writer.EnvChangeBinary(10, new byte[0], descriptor);
                        break;
                    default:
                        throw new SqlError(40000, "Not supported by the SQL Server stand-in: transaction request " + request + ".");
                }
                writer.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e) when (e is SqlError || e is Mono.Data.Sqlite.SqliteException)
            {
                writer.Error(e is SqlError se ? se.Number : 3902, e.Message.Split('\n')[e.Message.Split('\n').Length - 1]);
                writer.Done(0xFD, DoneError, 0, 0);
            }
            writer.Flush();
        }

        /// <summary>Reads one RPC parameter's TYPE_INFO and value.</summary>
        private static object ReadValue(TdsPayload p)
        {
            byte type = p.Byte();
            int n;
            switch (type)
            {
                case 0x1F: // NULL
                    return null;
                case 0x26: // INTN
                    p.Byte();
                    n = p.Byte();
                    return n == 0 ? null : n == 1 ? p.Byte() : n == 2 ? (short)p.UInt16() : n == 4 ? p.Int32() : (object)p.Int64();
                case 0x68: // BITN
                    p.Byte();
                    return p.Byte() == 0 ? null : (object)(p.Byte() != 0);
                case 0x6D: // FLTN
                    p.Byte();
                    n = p.Byte();
                    return n == 0 ? null : n == 4 ? BitConverter.ToSingle(p.Bytes(4), 0) : (object)BitConverter.Int64BitsToDouble(p.Int64());
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    {
                        p.Byte();
                        p.Byte();
                        byte scale = p.Byte();
                        n = p.Byte();
                        if (n == 0) return null;
                        bool positive = p.Byte() == 1;
                        var bytes = new byte[16];
                        Buffer.BlockCopy(p.Bytes(n - 1), 0, bytes, 0, n - 1);
                        return new decimal(BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4), BitConverter.ToInt32(bytes, 8), !positive, scale);
                    }
                case 0x6F: // DATETIMN
                    p.Byte();
                    n = p.Byte();
                    if (n == 0) return null;
                    int days = p.Int32();
                    uint ticks = (uint)p.Int32();
                    return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * 10000m / 0.3m));
                case 0x2A: // DATETIME2N
                    {
                        byte scale = p.Byte();
                        n = p.Byte();
                        if (n == 0) return null;
                        long time = 0;
                        for (int i = 0; i < n - 3; i++) time |= (long)p.Byte() << (8 * i);
                        for (int i = scale; i < 7; i++) time *= 10;
                        return new DateTime(1, 1, 1).AddDays(Int24(p)).AddTicks(time);
                    }
                case 0x24: // GUID
                    p.Byte();
                    n = p.Byte();
                    return n == 0 ? null : (object)new Guid(p.Bytes(16));
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // BIGVARCHAR
                case 0xAF: // BIGCHAR
                    {
                        int max = p.UInt16();
                        p.Bytes(5);
                        byte[] raw = max == 0xFFFF ? p.Plp() : Sized(p);
                        if (raw == null) return null;
                        bool unicode = type == 0xE7 || type == 0xEF;
                        return unicode ? Encoding.Unicode.GetString(raw) : Encoding.GetEncoding(28591).GetString(raw);
                    }
                case 0xA5: // BIGVARBINARY
                case 0xAD: // BIGBINARY
                    return p.UInt16() == 0xFFFF ? p.Plp() : Sized(p);
                default:
                    throw new SqlError(8016, "Not supported by the SQL Server stand-in: parameter type 0x" + type.ToString("X2") + ".");
            }
        }

        private static byte[] Sized(TdsPayload p)
        {
            int length = p.UInt16();
            return length == 0xFFFF ? null : p.Bytes(length);
        }

        private static int Int24(TdsPayload p) => p.Byte() | (p.Byte() << 8) | (p.Byte() << 16);

        /// <summary>
        /// Sends each statement's result (COLMETADATA, ROWs, DONE / DONEINPROC with its row count), then the error if the
        /// batch stopped at one; an RPC ends with RETURNSTATUS and DONEPROC.
        /// </summary>
        private void WriteResults(BatchResult batch, bool rpc)
        {
            byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;
            for (int i = 0; i < batch.Results.Count; i++)
            {
                var r = batch.Results[i];
                if (r.NewDatabase != null)
                {
                    writer.EnvChange(1, r.NewDatabase, r.OldDatabase);
                }
                if (r.Columns != null)
                {
                    WriteColumns(r.Columns);
                    foreach (var row in r.Rows)
                    {
                        writer.Byte(0xD1);
                        for (int c = 0; c < row.Length; c++)
                        {
                            WriteValue(r.Columns[c].Type, row[c]);
                        }
                    }
                }
                bool last = !rpc && batch.Error == null && i == batch.Results.Count - 1;
                writer.Done(doneToken, (last ? 0 : DoneMore) | (r.Count.HasValue ? DoneCount : 0), r.CurCmd, r.Count ?? 0);
            }
            if (batch.Error != null)
            {
                writer.Error(batch.Error.Number, batch.Error.Message);
                if (!rpc)
                {
                    writer.Done(0xFD, DoneError, 0, 0);
                }
            }
            if (rpc)
            {
                writer.Byte(0x79);
                writer.Int32(batch.Error == null ? 0 : -6);
                writer.Done(0xFE, batch.Error == null ? 0 : DoneError, 0, 0);
            }
            else if (batch.Results.Count == 0 && batch.Error == null)
            {
                writer.Done(0xFD, 0, 0, 0);
            }
            writer.Flush();
        }

        private void WriteColumns(List<ResultColumn> columns)
        {
            writer.Byte(0x81);
            writer.UInt16(columns.Count);
            foreach (var c in columns)
            {
                writer.UInt32(0);
                // Every column is reported as nullable in this stub with user type 0. The real
                // server reports each column's own nullability.
                writer.UInt16(0x0001); // nullable
                switch (c.Type)
                {
                    case ColType.Int: writer.Byte(0x26); writer.Byte(4); break;
                    case ColType.BigInt: writer.Byte(0x26); writer.Byte(8); break;
                    case ColType.SmallInt: writer.Byte(0x26); writer.Byte(2); break;
                    case ColType.TinyInt: writer.Byte(0x26); writer.Byte(1); break;
                    case ColType.Bit: writer.Byte(0x68); writer.Byte(1); break;
                    case ColType.Float: writer.Byte(0x6D); writer.Byte(8); break;
                    case ColType.DateTime: writer.Byte(0x6F); writer.Byte(8); break;
                    case ColType.DateTime2: writer.Byte(0x2A); writer.Byte(7); break;
                    case ColType.Guid: writer.Byte(0x24); writer.Byte(16); break;
                    case ColType.NVarChar:
                    case ColType.NVarCharMax:
                        writer.Byte(0xE7);
                        // Every bounded nvarchar column is announced with a fixed maximum of 8000
                        // bytes. The real server announces each column's declared length instead.
                        writer.UInt16(c.Type == ColType.NVarChar ? 8000 : 0xFFFF);
                        writer.Bytes(TdsWriter.Collation);
                        break;
                    default:
                        writer.Byte(0xA5);
                        writer.UInt16(c.Type == ColType.VarBinary ? 8000 : 0xFFFF);
                        break;
                }
                writer.BVarChar(c.Name);
            }
        }

        private void WriteValue(ColType type, object v)
        {
            switch (type)
            {
                case ColType.Int:
                case ColType.BigInt:
                case ColType.SmallInt:
                case ColType.TinyInt:
                    {
                        int size = type == ColType.Int ? 4 : type == ColType.BigInt ? 8 : type == ColType.SmallInt ? 2 : 1;
                        writer.Byte((byte)(v == null ? 0 : size));
                        if (v != null)
                        {
                            writer.Bytes(BitConverter.GetBytes((long)v), size);
                        }
                        break;
                    }
                case ColType.Bit:
                    writer.Byte((byte)(v == null ? 0 : 1));
                    if (v != null) writer.Byte((byte)((bool)v ? 1 : 0));
                    break;
                case ColType.Float:
                    writer.Byte((byte)(v == null ? 0 : 8));
                    if (v != null) writer.Double((double)v);
                    break;
                case ColType.DateTime:
                    writer.Byte((byte)(v == null ? 0 : 8));
                    if (v != null)
                    {
                        var d = (DateTime)v;
                        int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                        long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 0.3m / 10000m);
                        if (ticks >= 25920000)
                        {
                            days++;
                            ticks = 0;
                        }
                        writer.Int32(days);
                        writer.UInt32((uint)ticks);
                    }
                    break;
                case ColType.DateTime2:
                    writer.Byte((byte)(v == null ? 0 : 8));
                    if (v != null)
                    {
                        var d = (DateTime)v;
                        byte[] time = BitConverter.GetBytes(d.TimeOfDay.Ticks);
                        byte[] date = BitConverter.GetBytes((d.Date - DateTime.MinValue).Days);
                        writer.Bytes(new[] { time[0], time[1], time[2], time[3], time[4], date[0], date[1], date[2] });
                    }
                    break;
                case ColType.Guid:
                    writer.Byte((byte)(v == null ? 0 : 16));
                    if (v != null) writer.Bytes(((Guid)v).ToByteArray());
                    break;
                case ColType.NVarChar:
                case ColType.VarBinary:
                    {
                        byte[] bytes = v == null ? null : v is string s ? Encoding.Unicode.GetBytes(s) : (byte[])v;
                        writer.UInt16(bytes == null ? 0xFFFF : bytes.Length);
                        if (bytes != null) writer.Bytes(bytes);
                        break;
                    }
                default:
                    writer.Plp(v == null ? null : v is string s2 ? Encoding.Unicode.GetBytes(s2) : (byte[])v);
                    break;
            }
        }
    }
}
