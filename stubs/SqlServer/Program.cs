// Stand-in for SQL Server, which can't be had here: a TDS server on loopback that answers what Mono's
// SqlClient sends (PRELOGIN, LOGIN7, SQL batches and sp_executesql RPC calls) and hands each statement
// to SQLite, which does the real work. Every result column goes back as NVARCHAR. Sign-in is not checked.
// Usage: SqlServer PORT DATABASE_FILE [SCRIPT.sql]   (the script runs once at start)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

class Program
{
    const byte Prelogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static string connectionString;

    static void Main(string[] args)
    {
        connectionString = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
        if (args.Length > 2)
            using (var db = new SqliteConnection(connectionString))
            {
                db.Open();
                new SqliteCommand(File.ReadAllText(args[2]), db).ExecuteNonQuery();
            }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + args[0]);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    // One connection carries several requests one after another, until the client closes it.
    static void Serve(TcpClient client)
    {
        using (client)
        using (var db = new SqliteConnection(connectionString))
        {
            db.Open();
            Stream stream = client.GetStream();
            try
            {
                while (ReadMessage(stream, out byte type, out byte[] message))
                {
                    // Any other packet type, such as an ATTENTION (cancel) or a transaction
                    // manager request, gets no reply here, so a client waiting for one stalls; SQL
                    // Server answers both.
                    if (type == Prelogin)
                        Send(stream, PreloginReply());
                    else if (type == Login7)
                        Send(stream, LoginReply());
                    else if (type == SqlBatch)
                    {
                        int start = SkipHeaders(message);
                        Send(stream, Execute(db, Encoding.Unicode.GetString(message, start, message.Length - start), new List<SqliteParameter>()));
                    }
                    else if (type == Rpc)
                        Send(stream, ExecuteRpc(db, message));
                }
            }
            catch (IOException)
            {
            }
        }
    }

    // A message is one or more packets: an 8-byte header, whose status bit 0x01 marks the last.
    static bool ReadMessage(Stream stream, out byte type, out byte[] message)
    {
        var body = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!ReadFully(stream, header, 8))
            {
                message = null;
                return false;
            }
            type = header[0];
            var payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadFully(stream, payload, payload.Length))
            {
                message = null;
                return false;
            }
            body.Write(payload, 0, payload.Length);
        } while ((header[1] & 0x01) == 0);
        message = body.ToArray();
        return true;
    }

    static bool ReadFully(Stream stream, byte[] buffer, int count)
    {
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0)
                return false;
        return true;
    }

    static void Send(Stream stream, byte[] message)
    {
        const int size = 4096 - 8;
        byte id = 1;
        for (int offset = 0; ; offset += size, id++)
        {
            int length = Math.Min(size, message.Length - offset);
            bool last = offset + length >= message.Length;
            stream.Write(new byte[] { Reply, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x33, id, 0 }, 0, 8);
            stream.Write(message, offset, length);
            if (last)
                break;
        }
    }

    // VERSION, ENCRYPTION (not supported, so no TLS), INSTOPT, THREADID and MARS (off).
    static byte[] PreloginReply()
    {
        var reply = new BinaryWriter(new MemoryStream());
        byte[][] options = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            reply.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
            offset += options[i].Length;
        }
        reply.Write((byte)0xFF);
        foreach (byte[] option in options)
            reply.Write(option);
        return ((MemoryStream)reply.BaseStream).ToArray();
    }

    // ENVCHANGE (database, collation, packet size), LOGINACK for TDS 7.4, DONE.
    static byte[] LoginReply()
    {
        var reply = new BinaryWriter(new MemoryStream());
        // The database is always master and the packet size always 4096, whatever the login asked
        // for; SQL Server switches to the requested database and agrees to the client's packet
        // size.
        EnvChange(reply, 1, BVarChar("master"), BVarChar("master"));
        EnvChange(reply, 7, Concat(new byte[] { 5 }, Collation), new byte[] { 0 });
        EnvChange(reply, 4, BVarChar("4096"), BVarChar("4096"));
        byte[] program = BVarChar("SqlServer stand-in");
        reply.Write((byte)0xAD);
        reply.Write((ushort)(1 + 4 + program.Length + 4));
        reply.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 });
        reply.Write(program);
        reply.Write(new byte[] { 11, 0, 0, 0 });
        Done(reply, 0, 0, 0);
        return ((MemoryStream)reply.BaseStream).ToArray();
    }

    static void EnvChange(BinaryWriter reply, byte type, byte[] newValue, byte[] oldValue)
    {
        reply.Write((byte)0xE3);
        reply.Write((ushort)(1 + newValue.Length + oldValue.Length));
        reply.Write(type);
        reply.Write(newValue);
        reply.Write(oldValue);
    }

    static void Done(BinaryWriter reply, ushort status, ushort command, long rows)
    {
        reply.Write((byte)0xFD);
        reply.Write(status);
        reply.Write(command);
        reply.Write(rows);
    }

    static byte[] BVarChar(string text)
    {
        return Concat(new[] { (byte)text.Length }, Encoding.Unicode.GetBytes(text));
    }

    static byte[] Concat(byte[] first, byte[] second)
    {
        var all = new byte[first.Length + second.Length];
        first.CopyTo(all, 0);
        second.CopyTo(all, first.Length);
        return all;
    }

    // ALL_HEADERS starts with its own total length.
    static int SkipHeaders(byte[] message)
    {
        return BitConverter.ToInt32(message, 0);
    }

    // sp_executesql: the statement, the parameters' declaration, then each NVARCHAR parameter.
    static byte[] ExecuteRpc(SqliteConnection db, byte[] message)
    {
        var reader = new BinaryReader(new MemoryStream(message));
        reader.BaseStream.Position = SkipHeaders(message);
        // The procedure name or id is read and dropped, so every RPC runs as sp_executesql; SQL
        // Server runs the procedure it names.
        ushort nameLength = reader.ReadUInt16();
        if (nameLength == 0xFFFF)
            reader.ReadUInt16();
        else
            reader.ReadBytes(nameLength * 2);
        reader.ReadUInt16();
        var values = new List<KeyValuePair<string, string>>();
        while (reader.BaseStream.Position < message.Length)
        {
            string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
            reader.ReadByte();
            if (reader.ReadByte() != 0xE7)
                throw new InvalidDataException("Only NVARCHAR parameters are served");
            ushort maxLength = reader.ReadUInt16();
            reader.ReadBytes(5);
            values.Add(new KeyValuePair<string, string>(name, maxLength == 0xFFFF ? ReadPlp(reader) : ReadVarChar(reader)));
        }
        var parameters = new List<SqliteParameter>();
        for (int i = 2; i < values.Count; i++)
            parameters.Add(new SqliteParameter(values[i].Key, (object)values[i].Value ?? DBNull.Value));
        return Execute(db, values[0].Value, parameters);
    }

    static string ReadVarChar(BinaryReader reader)
    {
        ushort length = reader.ReadUInt16();
        return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
    }

    // A long value comes in chunks, ending with an empty one.
    static string ReadPlp(BinaryReader reader)
    {
        if (reader.ReadUInt64() == ulong.MaxValue)
            return null;
        var value = new MemoryStream();
        for (int length; (length = reader.ReadInt32()) != 0;)
            value.Write(reader.ReadBytes(length), 0, length);
        return Encoding.Unicode.GetString(value.ToArray());
    }

    // Each result set as COLMETADATA, ROWs and DONE; a statement that SQLite rejects as an ERROR.
    static byte[] Execute(SqliteConnection db, string sql, List<SqliteParameter> parameters)
    {
        var reply = new BinaryWriter(new MemoryStream());
        try
        {
            var command = new SqliteCommand(sql, db);
            command.Parameters.AddRange(parameters);
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    reply.Write((byte)0x81);
                    reply.Write((ushort)reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        reply.Write(0);
                        reply.Write((ushort)0x0001);
                        reply.Write((byte)0xE7);
                        reply.Write((ushort)8000);
                        reply.Write(Collation);
                        reply.Write(BVarChar(reader.GetName(i)));
                    }
                    long rows = 0;
                    for (; reader.Read(); rows++)
                    {
                        reply.Write((byte)0xD1);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (reader.IsDBNull(i))
                            {
                                reply.Write((ushort)0xFFFF);
                                continue;
                            }
                            byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                            reply.Write((ushort)value.Length);
                            reply.Write(value);
                        }
                    }
                    Done(reply, 0x0011, 0xC1, rows);
                } while (reader.NextResult());
                Done(reply, 0x0010, 0xC1, Math.Max(reader.RecordsAffected, 0));
            }
        }
        catch (SqliteException ex)
        {
            reply = new BinaryWriter(new MemoryStream());
            byte[] text = Encoding.Unicode.GetBytes(ex.Message);
            byte[] server = BVarChar("SqlServer");
            reply.Write((byte)0xAA);
            reply.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
            // Every failure goes out as error 50000, state 1, severity 16 with SQLite's text; SQL
            // Server sends the number and severity of the actual error.
            reply.Write(50000);
            reply.Write((byte)1);
            reply.Write((byte)16);
            reply.Write((ushort)(text.Length / 2));
            reply.Write(text);
            reply.Write(server);
            reply.Write((byte)0);
            reply.Write(1);
            Done(reply, 0x0002, 0xC1, 0);
        }
        return ((MemoryStream)reply.BaseStream).ToArray();
    }
}
