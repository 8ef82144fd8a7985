using System;

namespace YoutubeContentLinksExtractor.Exceptions
{
    /// <summary>
    /// A parsing failure with the error code that the JSON result reports.
    /// </summary>
    public class ParserException : Exception
    {
        public ParserException(string message, int error) : base(message)
        {
            Error = error;
        }

        public int Error { get; }
    }
}
