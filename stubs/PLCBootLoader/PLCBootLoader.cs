// Stand-in for a PLC's boot loader (the device), for FM_Update's updates and online check.
// It speaks the device side of BootProtocol on 127.0.0.1 (TCP) and on a serial device, keeps a
// memory image of the frames it is sent, checks each update's sum at its end and then writes the
// image to a file: records of [address uint32][length uint32][bytes], in address order.
// Start: PLCBootLoader.exe <image file> [serial device]   (Enter stops it)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FM_Update.UpdateProgress;

namespace PLCBootLoader
{
    public class BootLoaderDevice
    {
        private readonly string _imageFile;
        private readonly SortedDictionary<uint, byte> _memory = new SortedDictionary<uint, byte>();
        private readonly object _lock = new object();
        private TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private FileStream _serial;
        private uint _sum;
        public int SoftResets;
        public int Updates;

        public BootLoaderDevice(string imageFile)
        {
            _imageFile = imageFile;
        }

        public static void Main(string[] args)
        {
            var device = new BootLoaderDevice(args.Length > 0 ? args[0] : "plc_image.bin");
            device.StartTcp("127.0.0.1");
            if (args.Length > 1)
                device.StartSerial(args[1]);
            Console.WriteLine("Boot loader on 127.0.0.1:{0}{1}; image {2}; Enter stops it.", BootProtocol.TcpPort, args.Length > 1 ? " and " + args[1] : "", args.Length > 0 ? args[0] : "plc_image.bin");
            Console.ReadLine();
            device.Stop();
        }

        public void StartTcp(string ip)
        {
            _listener = new TcpListener(IPAddress.Parse(ip), BootProtocol.TcpPort);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = _listener.AcceptTcpClient();
                        lock (_clients) _clients.Add(client);
                        new Thread(() => { using (client) Serve(client.GetStream()); }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void StartSerial(string device)
        {
            // The serial end of the cable: a pseudo-terminal, opened unbuffered as its device file.
            _serial = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            new Thread(() => Serve(_serial)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
            lock (_clients) _clients.ForEach(c => c.Close());
            _serial?.Close();
        }

        private void Serve(Stream stream)
        {
            try
            {
                byte cmd;
                byte[] payload;
                while (BootProtocol.ReadFrame(stream, out cmd, out payload))
                {
                    BootProtocol.WriteFrame(stream, cmd, new[] { Handle(cmd, payload) });
                }
            }
            catch (Exception) { }
        }

        private byte Handle(byte cmd, byte[] payload)
        {
            lock (_lock)
            {
                switch (cmd)
                {
                    case BootProtocol.Online:
                        return BootProtocol.StatusOk;
                    case BootProtocol.SoftReset:
                        SoftResets++;
                        return BootProtocol.StatusOk;
                    case BootProtocol.Begin:
                        _sum = 0;
                        return payload.Length >= 13 && payload.Length == 13 + 8 * BitConverter.ToInt32(payload, 9) ? BootProtocol.StatusOk : BootProtocol.StatusUnknown;
                    case BootProtocol.Data:
                        uint address = BitConverter.ToUInt32(payload, 0);
                        for (int i = 4; i < payload.Length; i++)
                            _memory[address + (uint)(i - 4)] = payload[i];
                        _sum += BootProtocol.Sum(payload, 4, payload.Length - 4);
                        return BootProtocol.StatusOk;
                    case BootProtocol.End:
                        if (BitConverter.ToUInt32(payload, 0) != _sum)
                            return BootProtocol.StatusCheckFail;
                        WriteImage();
                        Updates++;
                        return BootProtocol.StatusOk;
                    default:
                        return BootProtocol.StatusUnknown;
                }
            }
        }

        private void WriteImage()
        {
            using (var writer = new BinaryWriter(File.Create(_imageFile)))
            {
                var run = new List<byte>();
                uint start = 0;
                foreach (KeyValuePair<uint, byte> cell in _memory)
                {
                    if (run.Count > 0 && cell.Key != start + run.Count)
                    {
                        writer.Write(start); writer.Write(run.Count); writer.Write(run.ToArray());
                        run.Clear();
                    }
                    if (run.Count == 0) start = cell.Key;
                    run.Add(cell.Value);
                }
                if (run.Count > 0)
                {
                    writer.Write(start); writer.Write(run.Count); writer.Write(run.ToArray());
                }
            }
        }
    }
}
