/*
 * Logger that keeps every info and error line in memory, exposed through Messages, and echoes it
 * to standard output; the calling member's name, filled in through CallerMemberName, is appended
 * after a bar.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace YoutubeContentLinksExtractor
{
    public class SimpleLogger : ILogger
    {
        private List<string> _messages = new List<string>();

        public List<string> Messages => _messages;

        public void LogError(string message, [CallerMemberName] string methodName = "")
        {
            _messages.Add($"[ERROR] {message} | {methodName}");
            Console.Out.WriteLine($"[ERROR]\t{message} | {methodName}");
        }

        public void LogInfo(string message, [CallerMemberName] string methodName = "")
        {
            _messages.Add($"[INFO] {message} | {methodName}");
            Console.Out.WriteLine($"[INFO]\t{message} | {methodName}");
        }
    }
}
