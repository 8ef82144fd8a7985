namespace YoutubeContentLinksExtractor.Models.UltimateYoutubeParserExtract
{
    /// <summary>
    /// The wrapper's JSON result: the video and what deciphers its links, or the error.
    /// </summary>
    public class Result
    {
        public SingleVideoInfo SingleVideoInfo { get; set; }
        public DecipherInfo DecipherInfo { get; set; }
        public Error Error { get; set; }
    }
}
