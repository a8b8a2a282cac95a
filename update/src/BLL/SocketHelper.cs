using System;
using System.IO;
using System.Net.Sockets;

namespace update.BLL
{
    /// <summary>
    /// Receives the update server's files from a connected socket. Each file comes as its length
    /// (int64, little-endian) followed by its bytes, in the order the files were requested.
    /// </summary>
    public class SocketHelper
    {
        /// <summary>
        /// Bytes received since the count was last reset, over all files.
        /// </summary>
        public int downloadLength;
        public bool downloadCancel;

        /// <summary>
        /// Receives one file into savePath; false when the connection breaks or the download is
        /// cancelled.
        /// </summary>
        public bool writeFilestream(string savePath, Socket socket)
        {
            try
            {
                byte[] head = new byte[8];
                if (!Receive(socket, head, head.Length))
                    return false;
                long remaining = BitConverter.ToInt64(head, 0);
                byte[] buffer = new byte[64 * 1024];
                using (var file = new FileStream(savePath, FileMode.Create, FileAccess.Write))
                {
                    while (remaining > 0)
                    {
                        if (downloadCancel)
                            return false;
                        int n = socket.Receive(buffer, (int)Math.Min(buffer.Length, remaining), SocketFlags.None);
                        if (n <= 0)
                            return false;
                        file.Write(buffer, 0, n);
                        remaining -= n;
                        downloadLength += n;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                NLogHelper.logger.Error("writeFilestream " + savePath + ": " + ex.Message);
                return false;
            }
        }

        private static bool Receive(Socket socket, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = socket.Receive(buffer, read, count - read, SocketFlags.None);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }
    }
}
