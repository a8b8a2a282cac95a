using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Peltaro.Entity;
using Peltaro.Util;

namespace update.BLL
{
    /// <summary>
    /// Requests to the update server (ServerAddress, Port of Config.xml), one connection each: a
    /// command line, then the server's answer in SocketHelper's framing (length, bytes).
    /// VERSIONS and CLIENTS answer an XML list, NOTES the release notes, and "FILES n" followed by
    /// n remote paths answers the n files in that order.
    /// </summary>
    public class UpgradeRequest
    {
        private readonly string _address;
        private readonly int _port;

        public UpgradeRequest(string address, int port)
        {
            _address = address;
            _port = port;
        }

        public List<AppVersionFileInfo> GetVersions()
        {
            return ReceiveXml<List<AppVersionFileInfo>>("VERSIONS");
        }

        public List<ClientVersionFileInfo> GetClientVersions()
        {
            return ReceiveXml<List<ClientVersionFileInfo>>("CLIENTS");
        }

        public string GetNotes()
        {
            string file = Receive("NOTES");
            string notes = File.ReadAllText(file, Encoding.UTF8);
            File.Delete(file);
            return notes;
        }

        /// <summary>
        /// Asks for the files of the list; the returned socket delivers them in that order.
        /// </summary>
        public Socket RequestFiles(List<OperateFileInfo> files)
        {
            var command = new StringBuilder("FILES " + files.Count + "\n");
            files.ForEach(f => command.Append(f.remotePath + "\n"));
            return Send(command.ToString());
        }

        private Socket Send(string command)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(_address, _port);
            socket.Send(Encoding.UTF8.GetBytes(command));
            return socket;
        }

        private string Receive(string command)
        {
            string file = GlobalVariable.appPath + command.ToLower() + ".download";
            using (Socket socket = Send(command + "\n"))
            {
                if (!new SocketHelper().writeFilestream(file, socket))
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
            }
            return file;
        }

        private T ReceiveXml<T>(string command) where T : class
        {
            string file = Receive(command);
            T list = XmlHelper.DeserializeXMLFile<T>(file);
            File.Delete(file);
            return list;
        }
    }
}
