// Stands in for Microsoft SQL Server: a TDS 7.4 listener on 127.0.0.1 that hands each batch to SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1 and serves each connection on its own thread.
    /// The port is bound in the constructor, so Port is the actual one (port 0 picks a free port).
    /// </summary>
    public class TdsServer : IDisposable
    {
        private readonly CatalogStore catalogs;
        private readonly object sync = new object();
        private readonly List<Socket> clients = new List<Socket>();
        private Socket listener;
        private Thread acceptThread;
        private volatile bool running;
        private int port;
        private int nextSpid = 51;

        public TdsServer(string dataFolder, int port)
        {
            if (dataFolder == null)
            {
                throw new ArgumentNullException("dataFolder");
            }
            if (!Directory.Exists(dataFolder))
            {
                throw new DirectoryNotFoundException("Data folder not found: " + dataFolder);
            }
            catalogs = new CatalogStore(Path.GetFullPath(dataFolder));
            listener = Bind(port);
            this.port = ((IPEndPoint)listener.LocalEndPoint).Port;
        }

        public int Port
        {
            get { return port; }
        }

        public void Start()
        {
            lock (sync)
            {
                if (running)
                {
                    return;
                }
                if (listener == null)
                {
                    listener = Bind(port);
                }
                listener.Listen(64);
                running = true;
                acceptThread = new Thread(AcceptLoop);
                acceptThread.IsBackground = true;
                acceptThread.Name = "TdsServer accept " + port;
                acceptThread.Start();
            }
        }

        public void Stop()
        {
            Thread waitFor;
            lock (sync)
            {
                running = false;
                if (listener != null)
                {
                    listener.Close();
                    listener = null;
                }
                foreach (Socket client in clients)
                {
                    CloseQuietly(client);
                }
                clients.Clear();
                waitFor = acceptThread;
                acceptThread = null;
            }
            if (waitFor != null && waitFor != Thread.CurrentThread)
            {
                waitFor.Join(2000);
            }
        }

        public void Dispose()
        {
            Stop();
            catalogs.Dispose();
        }

        private static Socket Bind(int port)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // Only the IPv4 loopback address is bound, so, unlike SQL Server, which can listen
                // on every interface, clients on other hosts cannot connect.
                socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
            }
            catch
            {
                socket.Close();
                throw;
            }
            return socket;
        }

        private void AcceptLoop()
        {
            while (running)
            {
                Socket client;
                try
                {
                    Socket current = listener;
                    if (current == null)
                    {
                        return;
                    }
                    // Poll so Stop() ends the loop without relying on Accept being interrupted.
                    if (!current.Poll(200000, SelectMode.SelectRead))
                    {
                        continue;
                    }
                    client = current.Accept();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    if (!running)
                    {
                        return;
                    }
                    continue;
                }

                int spid;
                lock (sync)
                {
                    if (!running)
                    {
                        CloseQuietly(client);
                        return;
                    }
                    clients.Add(client);
                    // Session ids count up from 51 and are never reused within one server, unlike
                    // SQL Server, which reuses the ids of closed sessions.
                    spid = nextSpid++;
                }
                client.NoDelay = true;
                TdsConnection connection = new TdsConnection(client, catalogs, spid);
                Thread thread = new Thread(() => Serve(connection, client));
                thread.IsBackground = true;
                thread.Name = "TdsServer connection " + spid;
                thread.Start();
            }
        }

        private void Serve(TdsConnection connection, Socket client)
        {
            try
            {
                connection.Run();
            }
            catch (Exception ex)
            {
                if (running && !(ex is IOException) && !(ex is SocketException) && !(ex is ObjectDisposedException))
                {
                    Console.Error.WriteLine("TdsServer: connection ended: " + ex.Message);
                }
            }
            finally
            {
                lock (sync)
                {
                    clients.Remove(client);
                }
                CloseQuietly(client);
            }
        }

        private static void CloseQuietly(Socket socket)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {
            }
            try
            {
                socket.Close();
            }
            catch
            {
            }
        }
    }
}
