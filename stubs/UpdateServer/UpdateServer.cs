// Stand-in for the update server. It serves a folder on 127.0.0.1:
//   <root>/versions/<version>/...   the program's versions (version names like 20240301_3.8.0)
//   <root>/updater/<version>/client/...   the updater's own files (versions like 0.9.12); the
//                                   updater takes a file's relative path from what follows "client/"
//   <root>/notes.txt                the release notes
// It computes names, MD5s and sizes itself. A request is one command line: VERSIONS, CLIENTS,
// NOTES, or "FILES n" followed by n paths; each answer is framed as length (int64) and bytes.
// Start: UpdateServer.exe <root> <port>   (Enter stops it)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Peltaro.Entity;
using Peltaro.Util;

namespace UpdateServer
{
    public class UpdateServer
    {
        private readonly string _root;
        private readonly TcpListener _listener;

        public UpdateServer(string root, int port)
        {
            _root = Path.GetFullPath(root);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public static void Main(string[] args)
        {
            var server = new UpdateServer(args[0], int.Parse(args[1]));
            server.Start();
            Console.WriteLine("Update server for {0} on 127.0.0.1:{1}; Enter stops it.", args[0], args[1]);
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = _listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    var reader = new StreamReader(stream, new UTF8Encoding(false));
                    string[] command = (reader.ReadLine() ?? "").Split(' ');
                    switch (command[0])
                    {
                        case "VERSIONS":
                            SendXml(stream, List("versions", (name, files) => new AppVersionFileInfo { Name = name, Desc = Readme(name), UpgradeFileInfos = files }));
                            break;
                        case "CLIENTS":
                            SendXml(stream, List("updater", (name, files) => new ClientVersionFileInfo { Name = name, Desc = "", UpgradeFileInfos = files }));
                            break;
                        case "NOTES":
                            string notes = Path.Combine(_root, "notes.txt");
                            Send(stream, File.Exists(notes) ? File.ReadAllBytes(notes) : new byte[0]);
                            break;
                        case "FILES":
                            int count = int.Parse(command[1]);
                            var paths = Enumerable.Range(0, count).Select(i => reader.ReadLine()).ToList();
                            foreach (string path in paths)
                                Send(stream, File.ReadAllBytes(Local(path)));
                            break;
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// One entry a version folder: its name and every file below it, by path from the root.
        /// </summary>
        private List<T> List<T>(string area, Func<string, List<UpgradeFileInfo>, T> make)
        {
            string dir = Path.Combine(_root, area);
            if (!Directory.Exists(dir))
                return new List<T>();
            return Directory.GetDirectories(dir).OrderBy(d => d).Select(d => make(Path.GetFileName(d),
                Directory.GetFiles(d, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(f => new UpgradeFileInfo
                {
                    Path = f.Substring(_root.Length).Replace('\\', '/'),
                    MD5 = FileHelper.GetMD5HashFromFile(f),
                    Size = (int)new FileInfo(f).Length
                }).ToList())).ToList();
        }

        private string Readme(string version)
        {
            string file = Path.Combine(_root, "versions", version, "readme.txt");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>
        /// A requested path, which must lie below the root.
        /// </summary>
        private string Local(string path)
        {
            string full = Path.GetFullPath(Path.Combine(_root, path.TrimStart('/', '\\')));
            if (!full.StartsWith(_root + Path.DirectorySeparatorChar))
                throw new IOException("outside the served folder: " + path);
            return full;
        }

        private static void SendXml<T>(Stream stream, T value)
        {
            var buffer = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(buffer, value);
            Send(stream, buffer.ToArray());
        }

        private static void Send(Stream stream, byte[] data)
        {
            stream.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }
    }
}
