using System;
using System.IO;

namespace SolneDor.Base
{
    public static class FileUtils
    {
        public static string CombinePath(params string[] paths) => Path.Combine(paths);
    }

    public static class EnvironmentUtils
    {
        /// <summary>
        /// The folder the program was started from.
        /// </summary>
        public static string GetInstallationDirectory() => AppDomain.CurrentDomain.BaseDirectory;
    }
}
