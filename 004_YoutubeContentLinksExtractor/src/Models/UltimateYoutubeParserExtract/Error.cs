namespace YoutubeContentLinksExtractor.Models.UltimateYoutubeParserExtract
{
    /// <summary>
    /// A failed extraction: its message, error code and issue.
    /// </summary>
    public class Error
    {
        public Error(string message, int code, YoutubeIssue issue)
        {
            Message = message;
            Code = code;
            Issue = issue;
        }

        public string Message { get; }
        public int Code { get; }
        public YoutubeIssue Issue { get; }
    }
}
