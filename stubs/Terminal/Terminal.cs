// Stand-in for a card-reader terminal device, which this machine does not have.
// It is one terminal: its address, its terminal ID, a file of card records and its readers. It answers
// the program on TCP 9747 and UDP 30407 as the terminal protocol describes, and prints each frame.
//   mono Terminal.exe ADDRESS TERMINAL_ID RECORDS_FILE [READER_ID ...]
// Records file: one record a line, "dd-MM-yy HH:mm:ss cardnumber reader".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TERMETH.Stubs
{
    public class Terminal
    {
        public const int TcpPort = 9747, UdpPort = 30407;

        public readonly IPAddress Address;
        public readonly int Id;
        public readonly string RecordsFile;
        /// <summary>16 reader slots of 10 bytes: id, capacity low, high, 4 parameters, 3 flags.</summary>
        public readonly byte[] Readers = new byte[160];
        /// <summary>The nine reader-table pages of 1A,3,page, bytes 3-484 of each frame.</summary>
        public readonly byte[][] Pages = new byte[10][];
        public readonly byte[] Serial = new byte[8];
        public int AccessFunction = -1, RelayFunction = -1, CardGroupLoads, ReaderScans;

        private readonly object gate = new object();
        private TcpListener listener;
        private UdpClient discovery;
        private int block;
        private byte sum, count;

        public Terminal(IPAddress address, int id, string recordsFile, IEnumerable<int> readers)
        {
            Address = address;
            Id = id;
            RecordsFile = recordsFile;
            foreach (int reader in readers)
                Readers[reader * 10] = (byte)reader;
        }

        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Terminal.exe ADDRESS TERMINAL_ID RECORDS_FILE [READER_ID ...]");
                Environment.Exit(2);
            }
            new Terminal(IPAddress.Parse(args[0]), int.Parse(args[1]), args[2], args.Skip(3).Select(int.Parse)).Start();
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener = new TcpListener(Address, TcpPort);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            discovery = new UdpClient();
            discovery.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            discovery.Client.Bind(new IPEndPoint(IPAddress.Any, UdpPort));
            new Thread(Accept) { IsBackground = true }.Start();
            new Thread(AnswerDiscovery) { IsBackground = true }.Start();
            Print("listening on " + Address + ":" + TcpPort + " and UDP " + UdpPort);
        }

        public void Stop()
        {
            listener.Stop();
            discovery.Close();
        }

        private void Print(string line)
        {
            Console.WriteLine("terminal " + Id + " (" + Address + "): " + line);
        }

        private void AnswerDiscovery()
        {
            try
            {
                using (UdpClient reply = new UdpClient(new IPEndPoint(Address, 0)))
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] message = discovery.Receive(ref from);
                        byte[] answer = Encoding.ASCII.GetBytes(Id.ToString());
                        reply.Send(answer, answer.Length, from);
                        Print("discovery from " + from + " (" + message.Length + " bytes), answered " + Id);
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int offset, int length)
        {
            while (length > 0)
            {
                int got = stream.Read(buffer, offset, length);
                if (got == 0)
                    return false;
                offset += got;
                length -= got;
            }
            return true;
        }

        private void Serve(TcpClient client)
        {
            Print("connection from " + client.Client.RemoteEndPoint);
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte[] frame = new byte[511];
                    while (ReadFully(stream, frame, 0, 2))
                    {
                        int length = frame[0] == 36 ? 36 : (frame[0] == 0x1A && frame[1] == 3) || (frame[0] == 0x10 && frame[1] == 1) ? 511 : 9;
                        if (!ReadFully(stream, frame, 2, length - 2))
                            break;
                        byte[] answer;
                        lock (gate)
                            answer = Answer(frame, length);
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                catch (IOException) { }
            }
            Print("connection closed");
        }

        private static byte Sum(byte[] frame, int count)
        {
            byte total = 0;
            for (int i = 0; i < count; i++)
                total += frame[i];
            return total;
        }

        private byte[] Answer(byte[] frame, int length)
        {
            byte end = length == 9 ? (byte)9 : length == 36 ? (byte)36 : (byte)255;
            if (frame[length - 2] != Sum(frame, length - 2) || frame[length - 1] != end)
            {
                Print(string.Format("frame {0:X2},{1} of {2} bytes has a bad checksum or terminator, answered 0", frame[0], frame[1], length));
                return new[] { (byte)'0' };
            }
            byte[] ok = { (byte)'1' };
            switch (frame[0])
            {
                case 7:
                    return RecordBlock(frame[1]);
                case 8:
                    File.WriteAllText(RecordsFile, "");
                    Print("8," + frame[1] + ": records erased");
                    return ok;
                case 0x2A:
                    AccessFunction = frame[1];
                    Print("2A: access function " + frame[1]);
                    return ok;
                case 6:
                    RelayFunction = frame[1];
                    Print("06: reader 1 relay function " + frame[1]);
                    return ok;
                case 36:
                    Array.Copy(frame, 1, Serial, 0, 8);
                    Print("36: serial number " + string.Join("", Serial));
                    return ok;
                case 0x1A:
                    if (frame[1] == 3 && frame[2] >= 1 && frame[2] <= 9)
                    {
                        Pages[frame[2]] = new byte[482];
                        Array.Copy(frame, 3, Pages[frame[2]], 0, 482);
                        Print("1A,3: reader table page " + frame[2] + " kept");
                        return ok;
                    }
                    if (frame[1] == 2 && frame[2] == 1)
                    {
                        CardGroupLoads++;
                        Print("1A,2,1: card group loaded");
                        return ok;
                    }
                    break;
                case 0x10:
                    if (frame[1] == 9)
                    {
                        ReaderScans++;
                        Print("10,9: reader scan started");
                        return ok;
                    }
                    if (frame[1] == 2)
                    {
                        Print("10,2: readers listed: " + ReaderIds());
                        return ok.Concat(Readers).ToArray();
                    }
                    if (frame[1] == 1)
                    {
                        Array.Copy(frame, 2, Readers, 0, 160);
                        Print("10,1: readers kept: " + ReaderIds());
                        return ok;
                    }
                    break;
            }
            Print(string.Format("frame {0:X2},{1} not known, answered 0", frame[0], frame[1]));
            return new[] { (byte)'0' };
        }

        /// <summary>The IDs of the reader slots in use, as the terminal prints them.</summary>
        private string ReaderIds()
        {
            return string.Join(" ", Enumerable.Range(0, 16).Where(n => Readers[n * 10] != 0).Select(n => Readers[n * 10]));
        }

        private List<byte[]> ReadRecords()
        {
            List<byte[]> records = new List<byte[]>();
            foreach (string line in File.ReadAllLines(RecordsFile))
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 4)
                    continue;
                DateTime time = DateTime.ParseExact(parts[0] + " " + parts[1], "dd-MM-yy HH:mm:ss", CultureInfo.InvariantCulture);
                ulong card = ulong.Parse(parts[2]);
                byte[] record = new byte[16];
                record[0] = (byte)time.Day;
                record[1] = (byte)time.Month;
                record[2] = (byte)(time.Year % 100);
                record[3] = (byte)time.Hour;
                record[4] = (byte)time.Minute;
                record[5] = (byte)time.Second;
                for (int i = 0; i < 5; i++)
                    record[6 + i] = (byte)(card >> (8 * (4 - i)));
                record[11] = (byte)Id;
                record[13] = byte.Parse(parts[3]);
                records.Add(record);
            }
            return records;
        }

        /// <summary>
        /// Command 7: index 0 starts the transfer again, any other index takes the next block.
        /// The last block carries '@', the 8-bit sum of every record byte sent and their count
        /// mod 256.
        /// </summary>
        private byte[] RecordBlock(byte index)
        {
            List<byte[]> records = ReadRecords();
            if (index == 0)
            {
                block = 0;
                sum = 0;
                count = 0;
            }
            byte[] answer = Enumerable.Repeat((byte)' ', 516).ToArray();
            int first = block * 32, taken = Math.Max(0, Math.Min(32, records.Count - first));
            bool last = first + taken >= records.Count;
            answer[0] = last ? (byte)'2' : (byte)'1';
            for (int r = 0; r < taken; r++)
            {
                Array.Copy(records[first + r], 0, answer, 1 + r * 16, 16);
                sum += Sum(records[first + r], 16);
                count += 16;
            }
            if (last && taken > 0)
            {
                answer[1 + taken * 16] = (byte)'@';
                answer[2 + taken * 16] = sum;
                answer[3 + taken * 16] = count;
            }
            Print("7," + index + ": block " + block + ", " + taken + " records" + (last ? ", last" : ", more follow"));
            block++;
            return answer;
        }
    }
}
