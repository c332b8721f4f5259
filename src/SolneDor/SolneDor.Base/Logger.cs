using System;

namespace SolneDor.Base
{
    public interface ILogger
    {
        void Error(string method, string message);
    }

    /// <summary>
    /// Writes a class's messages to the console's error stream, one line each.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly Type _type;

        public Logger(Type type)
        {
            _type = type;
        }

        public void Error(string method, string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} ERROR {1}.{2}: {3}", DateTime.Now, _type.Name, method, message);
        }
    }

    public static class LoggerFactory
    {
        public static Logger GetLogger(Type type) => new Logger(type);
    }
}
