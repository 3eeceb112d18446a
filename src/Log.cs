using System;
using System.IO;

namespace Encore.Logger
{
    /// <summary>
    /// Writes the error entries of the Encore libraries to the log file
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The log file, Encore.log in the application's base folder
        /// </summary>
        public static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Encore.log");

        private static readonly object FileLock = new object();

        /// <summary>
        /// Appends an error entry to the log file
        /// </summary>
        /// <param name="msg">The error message</param>
        /// <param name="type">The type of class the error came from</param>
        public static void LogError(object msg, Type type)
        {
            LogError(msg, null, type);
        }

        /// <summary>
        /// Appends an error entry to the log file, with the exception's text on the lines after it
        /// </summary>
        /// <param name="msg">The error message</param>
        /// <param name="ex">The exception behind the error, or null</param>
        /// <param name="type">The type of class the error came from</param>
        public static void LogError(object msg, Exception ex, Type type)
        {
            string entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} ERROR {type?.FullName} {msg}{Environment.NewLine}";
            if (ex != null)
                entry += ex + Environment.NewLine;
            lock (FileLock)
                File.AppendAllText(FilePath, entry);
        }
    }
}
