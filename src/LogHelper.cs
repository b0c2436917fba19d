using System;
using System.IO;

namespace KFPrinter.Common
{
    /// <summary>
    /// Shared log: each entry is appended as one line (time, level, text) to Log.txt in the
    /// program's folder.
    /// </summary>
    public class LogHelper
    {
        private static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt");
        private readonly object _lock = new object();

        public static LogHelper Instance { get; } = new LogHelper();

        public void WriteInfoLog(string message)
        {
            Write("INFO", message);
        }

        public void WriteErrorLog(string message, Exception ex)
        {
            Write("ERROR", message + " " + ex.Message);
        }

        private void Write(string level, string text)
        {
            lock (_lock)
            {
                File.AppendAllText(LogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {text}{Environment.NewLine}");
            }
        }
    }
}
