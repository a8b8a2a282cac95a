/*
 * Keeps one PLCTestServer for the whole process and the one PLCTestProtocol session it opens. A
 * caller gets the object from GetInstance, calls Init with the command-serving object and an
 * address to create the session, then calls CloseSever to close it.
 */
using System;
using TelleTo.ProtocolLayer.PLCTest;

namespace TelleTo
{
    public class PLCTestServer
    {
        private static bool isClosed = false;

        private static PLCTestServer instance = null;

        private PLCTestProtocol session;

        public static PLCTestServer GetInstance()
        {
            try
            {
                // The first call creates the instance and clears the closed flag. Later calls
                // return that same instance, or null while the flag is set.
                if (PLCTestServer.instance == null)
                {
                    PLCTestServer.instance = new PLCTestServer();
                    PLCTestServer.isClosed = false;
                    return PLCTestServer.instance;
                }
                if (PLCTestServer.isClosed)
                {
                    return null;
                }
                return PLCTestServer.instance;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public PLCTestServer()
        {
        }

        public void Init(IPLCTestServer sever, string ip, int port)
        {
            try
            {
                session = new PLCTestProtocol(ip, port, sever);
            }
            catch (Exception)
            {
                // If the constructor throws, session is not assigned, so any earlier session stays
                // in place.
                throw;
            }
        }

        public void CloseSever()
        {
            // session is null until Init succeeds, so closing earlier does nothing.
            if (session != null)
            {
                session.Close();
            }
        }
    }
}
