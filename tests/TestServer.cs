/*
 * Starts one in-process update server for the whole test run and offers helpers for ports, temp
 * folders and reflection access. The Server field's initializer runs Start when the class is first
 * used. Start sets the working directory, makes a data folder, picks a port, writes
 * ServerConfiguration.xml into the installation directory and starts the program. Parallel tests
 * are disabled for the assembly because all of them share this server, its settings file and the
 * current directory.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using SolneDor.Base;
using SolneDor.Base.Configuration;
using SolneDor.UpdateServer;
using UpdateServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolneDor.Tests
{
    /// <summary>
    /// One update server stand-in for the whole test run, in this process, on a free loopback
    /// port that the program finds in ServerConfiguration.xml beside it.
    /// </summary>
    public static class TestServer
    {
        public static ServerConfiguration Configuration { get; private set; }
        /// <summary>
        /// Configuration and DataFolder have no initializers, so the values Start assigns are not
        /// overwritten.
        /// </summary>
        public static readonly UpdateServerStandIn Server = Start();
        public static string DataFolder { get; private set; }

        private static UpdateServerStandIn Start()
        {
            // The program's settings path is relative to the working directory on Linux.
            Directory.SetCurrentDirectory("/");
            DataFolder = TempFolder();
            Configuration = new ServerConfiguration { Port = FreePort() };
            WriteConfiguration(Configuration);
            return global::UpdateServer.Program.Start(Configuration.Port, DataFolder);
        }

        public static void WriteConfiguration(ServerConfiguration configuration)
        {
            new ConfigurationUtils<ServerConfiguration>
            {
                // Written into the installation directory, where the program reads its
                // configuration.
                FileName = FileUtils.CombinePath(EnvironmentUtils.GetInstallationDirectory(), "ServerConfiguration.xml")
            }.StoreToFile(configuration);
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose; once the listener stops, the port is free but could
            // be taken again before it is used.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The Guid gives every call a folder of its own.
        /// </summary>
        public static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "solnedor-tests", Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// Finds only non-public instance fields declared on the object's runtime type, not private
        /// fields of its base classes; a wrong name gives null, and GetValue then throws.
        /// </summary>
        public static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        /// <summary>
        /// Looks up methods the same way as Field, with the same limits, and invokes the method
        /// with the given arguments.
        /// </summary>
        public static void Call(object target, string name, params object[] arguments) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
    }
}
