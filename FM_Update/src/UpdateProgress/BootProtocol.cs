using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace FM_Update.UpdateProgress
{
    /// <summary>
    /// Request-reply framing between the tool and a device's boot loader, the same over TCP and
    /// serial: 0xA5 0x5A, command, payload length (uint32, little-endian), payload, checksum (low
    /// byte of the sum of command, length and payload bytes). The reply carries the command back;
    /// its payload starts with a status byte, 0 when done.
    /// </summary>
    public static class BootProtocol
    {
        public const int TcpPort = 9888;

        public const byte Online = 0x01;
        public const byte SoftReset = 0x02;
        /// <summary>
        /// Payload: PLCFWInfo, section count, then memory address and length of each section.
        /// </summary>
        public const byte Begin = 0x10;
        /// <summary>
        /// Payload: memory address, then the frame's bytes.
        /// </summary>
        public const byte Data = 0x11;
        /// <summary>
        /// Payload: the sum of all data bytes sent since Begin (uint32); the device checks it.
        /// </summary>
        public const byte End = 0x12;

        public const byte StatusOk = 0;
        public const byte StatusCheckFail = 1;
        public const byte StatusUnknown = 0xFF;

        public static void WriteFrame(Stream stream, byte cmd, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 8];
            frame[0] = 0xA5;
            frame[1] = 0x5A;
            frame[2] = cmd;
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 3);
            payload.CopyTo(frame, 7);
            frame[frame.Length - 1] = (byte)Sum(frame, 2, frame.Length - 3);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads one frame; false at the end of the stream or on a broken frame. A stream with a
        /// read timeout throws when the frame is not complete in time.
        /// </summary>
        public static bool ReadFrame(Stream stream, out byte cmd, out byte[] payload)
        {
            cmd = 0;
            payload = null;
            byte[] head = new byte[7];
            if (!ReadAll(stream, head) || head[0] != 0xA5 || head[1] != 0x5A)
                return false;
            int length = BitConverter.ToInt32(head, 3);
            if (length < 0 || length > 16 * 1024 * 1024)
                return false;
            byte[] rest = new byte[length + 1];
            if (!ReadAll(stream, rest))
                return false;
            if ((byte)(Sum(head, 2, 5) + Sum(rest, 0, length)) != rest[length])
                return false;
            cmd = head[2];
            payload = new byte[length];
            Array.Copy(rest, payload, length);
            return true;
        }

        public static uint Sum(byte[] data, int start, int count)
        {
            uint sum = 0;
            for (int i = start; i < start + count; i++)
                sum += data[i];
            return sum;
        }

        private static bool ReadAll(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }
    }

    /// <summary>
    /// One open connection to a device, TCP or serial; requests are answered one at a time.
    /// </summary>
    public class BootLink : IDisposable
    {
        private readonly Stream _stream;
        private readonly IDisposable _owner;
        private readonly object _lock;

        private BootLink(Stream stream, IDisposable owner)
        {
            _stream = stream;
            _owner = owner;
            _lock = stream;
        }

        /// <summary>
        /// Connects to the boot loader's port at ip; null when nothing answers in time.
        /// </summary>
        public static BootLink OpenTcp(string ip, int timeoutMs)
        {
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(ip, BootProtocol.TcpPort).Wait(timeoutMs))
                {
                    client.Close();
                    return null;
                }
                client.NoDelay = true;
                return new BootLink(client.GetStream(), client);
            }
            catch (Exception)
            {
                client.Close();
                return null;
            }
        }

        /// <summary>
        /// Opens the serial port; null when it can't be opened. A device without modem lines (a
        /// pseudo-terminal, which SerialPort can't open under Mono) is opened as the device file.
        /// </summary>
        public static BootLink OpenSerial(string portName, int baudRate)
        {
            var port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            try
            {
                port.Open();
                return new BootLink(port.BaseStream, port);
            }
            catch (Exception)
            {
                port.Dispose();
            }
            try
            {
                return new BootLink(DeviceFileStream.Get(portName), null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a request and returns the reply's payload (status first); null when no good
        /// reply comes in time, after which the link is of no further use.
        /// </summary>
        public byte[] Request(byte cmd, byte[] payload, int timeoutMs)
        {
            lock (_lock)
            {
                try
                {
                    _stream.ReadTimeout = timeoutMs;
                    _stream.WriteTimeout = timeoutMs;
                    var device = _stream as DeviceFileStream;
                    if (device != null)
                        device.Discard();
                    BootProtocol.WriteFrame(_stream, cmd, payload);
                    byte replyCmd;
                    byte[] reply;
                    if (!BootProtocol.ReadFrame(_stream, out replyCmd, out reply) || replyCmd != cmd || reply.Length < 1)
                        return null;
                    return reply;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public void Dispose()
        {
            if (_owner != null)
                _owner.Dispose();
        }

        /// <summary>
        /// A serial device opened as its device file, once per process: a reader thread keeps
        /// what arrives, and reads wait for it up to ReadTimeout, so no read is left pending on
        /// the device when a request times out.
        /// </summary>
        private sealed class DeviceFileStream : Stream
        {
            private static readonly System.Collections.Generic.Dictionary<string, DeviceFileStream> _open = new System.Collections.Generic.Dictionary<string, DeviceFileStream>();
            private readonly FileStream _writer;
            private readonly System.Collections.Generic.Queue<byte> _received = new System.Collections.Generic.Queue<byte>();

            internal static DeviceFileStream Get(string path)
            {
                lock (_open)
                {
                    DeviceFileStream stream;
                    if (!_open.TryGetValue(path, out stream))
                    {
                        stream = new DeviceFileStream(path);
                        _open[path] = stream;
                    }
                    return stream;
                }
            }

            private DeviceFileStream(string path)
            {
                // Unbuffered, one stream a direction: a buffered read-write file stream hands back
                // what it has just written.
                _writer = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                var reader = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                new Thread(() =>
                {
                    byte[] buffer = new byte[4096];
                    int n;
                    try
                    {
                        while ((n = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            lock (_received)
                            {
                                for (int i = 0; i < n; i++)
                                    _received.Enqueue(buffer[i]);
                                Monitor.PulseAll(_received);
                            }
                        }
                    }
                    catch (IOException)
                    {
                        // The device is gone (the cable's other end closed).
                    }
                    lock (_open)
                        _open.Remove(path);
                }) { IsBackground = true }.Start();
            }

            internal void Discard()
            {
                lock (_received)
                    _received.Clear();
            }

            public override int ReadTimeout { get; set; }
            public override int WriteTimeout { get; set; }
            public override bool CanTimeout { get { return true; } }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

            public override int Read(byte[] buffer, int offset, int count)
            {
                lock (_received)
                {
                    while (_received.Count == 0)
                    {
                        if (!Monitor.Wait(_received, ReadTimeout))
                            throw new TimeoutException();
                    }
                    int n = Math.Min(count, _received.Count);
                    for (int i = 0; i < n; i++)
                        buffer[offset + i] = _received.Dequeue();
                    return n;
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                _writer.Write(buffer, offset, count);
            }

            public override void Flush()
            {
                _writer.Flush();
            }

            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
