namespace YoutubeContentLinksExtractor.Models
{
    /// <summary>
    /// What kept a video from being parsed.
    /// </summary>
    public class YoutubeIssue
    {
        public YoutubeIssueTypes Type { get; set; }
    }

    public enum YoutubeIssueTypes
    {
        ParsingError,
        LoginRequired,
        VideoUnavailable
    }
}
