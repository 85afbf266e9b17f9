using System;
using System.IO;
using System.Text;
using jalriLioBanking.Common.Models.Enums;

namespace jalriLioBanking.Common
{
    /// <summary>
    /// Appends one line per entry to a day's log file: time, status, method and message.
    /// </summary>
    public class Log
    {
        private readonly string _folder;
        private readonly string _prefix;
        private string _defaultMethod = string.Empty;
        private static readonly object _lock = new object();

        public Log(string folder, string prefix = "Log")
        {
            _folder = folder;
            _prefix = prefix;
        }

        private string FilePath => Path.Combine(_folder, $"{_prefix}_{DateTime.Now:yyyyMMdd}.txt");

        /// <summary>
        /// Sets the method name written by the entries that give none.
        /// </summary>
        public void Default(string method)
        {
            _defaultMethod = method ?? string.Empty;
        }

        public void Write(string message, LogStatus status, string method = "")
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{status}] {(string.IsNullOrEmpty(method) ? _defaultMethod : method)}: {message}{Environment.NewLine}";
            lock (_lock)
            {
                Directory.CreateDirectory(_folder);
                File.AppendAllText(FilePath, line, Encoding.UTF8);
            }
        }
    }

    /// <summary>
    /// The log of the POS slips, kept in its own file.
    /// </summary>
    public class PosLog : Log
    {
        public PosLog(string folder) : base(folder, "PosLog")
        {
        }
    }
}
