// Stands in for Microsoft SQL Server: `SqlServerStandIn.exe <port> <dataFolder>` serves 127.0.0.1 until killed.
using System;
using System.Globalization;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out port)
                || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> <dataFolder>");
                return 2;
            }

            TdsServer server;
            try
            {
                server = new TdsServer(args[1], port);
                server.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SqlServerStandIn: " + ex.Message);
                return 1;
            }

            Console.WriteLine("listening on 127.0.0.1," + server.Port.ToString(CultureInfo.InvariantCulture));
            Console.Out.Flush();
            // Runs until the process is killed: unlike SQL Server, there is no shutdown command
            // and no stopping of the service.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
