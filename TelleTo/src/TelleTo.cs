/*
 * Runs one command dispatcher for the whole process. GetInstance creates the single object, and
 * its constructor starts a background thread running ProcessLoop. Init stores the server, opens a
 * ServerConnection, builds the send and receive handler tables, subscribes OnCommand to the shared
 * command signal, and under syncRoot creates a semaphore with no free slot and pulses waiters.
 * CompleteInit connects and releases that semaphore, so the calls run in the order GetInstance,
 * Init, CompleteInit. CloseSever unsubscribes and closes the connection.
 */
using App.Events;
using ClientConnections;
using TelleTo.ProtocolLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TelleTo
{
    public partial class TelleTo
    {
        private Dictionary<CMDType, ReceiveHandler> receiveHandlers;

        private Dictionary<CMDType, SendHandler> sendHandlers;

        private ServerConnection connection;

        private object syncRoot;

        public static bool ClearSave = false;

        private static bool isClosed = false;

        private static TelleTo instance;

        private readonly Thread workerThread;

        private CommandEventArgs pendingCommands;

        private long lastRequestId;

        /// <summary>
        /// Created in Init with a count of 0 and a maximum of 1. A second Release with no Wait
        /// between throws SemaphoreFullException.
        /// </summary>
        private Semaphore startSignal;

        public static TelleTo GetInstance()
        {
            try
            {
                if (TelleTo.instance == null)
                {
                    TelleTo.instance = new TelleTo();
                    TelleTo.isClosed = false;
                    return TelleTo.instance;
                }
                if (TelleTo.isClosed)
                {
                    return null;
                }
                return TelleTo.instance;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private TelleTo()
        {
            this.syncRoot = new object();
            this.pendingCommands = null;
            try
            {
                workerThread = new Thread(ProcessLoop);
                workerThread.IsBackground = true;
                workerThread.Start();
            }
            catch (Exception)
            {
            }
        }

        private void ProcessCommand(CommandEventArgs e)
        {
            try
            {
                // Commands that fail IsCommandValid get no handling, and any exception from
                // handling is swallowed here.
                if (IsCommandValid(e))
                {
                    HandleCommand(e);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Init(IDownloadSever sever, string ip, int port)
        {
            try
            {
                this.sever = sever;
                connection = new ServerConnection(ip, port);
                sendHandlers = CreateSendHandlers();
                receiveHandlers = CreateReceiveHandlers();
                CommunicationLayer.CmdSignal.TransCMDHandle += OnCommand;
                lock (syncRoot)
                {
                    // No free slot: the worker waits until CompleteInit releases it.
                    startSignal = new Semaphore(0, 1);
                    // PulseAll wakes every thread in Monitor.Wait on syncRoot. Each one sees the
                    // new startSignal once it takes the lock again.
                    Monitor.PulseAll(syncRoot);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void CloseSever()
        {
            if (connection != null)
            {
                CommunicationLayer.CmdSignal.TransCMDHandle -= OnCommand;
                connection.Close();
            }
        }

        public void CompleteInit(string ip, int port)
        {
            try
            {
                // If Connect throws, the exception is swallowed and the semaphore is not released.
                connection.Connect(ip, port);
                // Frees the worker, which waits from Init on.
                startSignal.Release();
            }
            catch (Exception)
            {
            }
        }

        private string GetToolPath(string fileName)
        {
            // Splits PATH on semicolons, takes the first entry that contains the searched text,
            // and joins it to fileName with a backslash. With no match, FirstOrDefault yields null
            // and string.Format prints it as empty, so the result is a backslash followed by
            // fileName, e.g. \t.exe.
            string path = Environment.GetEnvironmentVariable("PATH");
            string toolFolder = path.Split(';').ToList().FirstOrDefault(m => m.Contains("XLight"));
            return string.Format("{0}\\{1}", toolFolder, fileName);
        }
    }
}
