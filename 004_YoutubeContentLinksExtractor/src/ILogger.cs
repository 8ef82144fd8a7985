using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace YoutubeContentLinksExtractor
{
    /// <summary>
    /// Collects the parsing steps' messages; the wrapper puts Messages into its JSON result.
    /// </summary>
    public interface ILogger
    {
        List<string> Messages { get; }

        void LogError(string message, [CallerMemberName] string methodName = "");

        void LogInfo(string message, [CallerMemberName] string methodName = "");
    }
}
