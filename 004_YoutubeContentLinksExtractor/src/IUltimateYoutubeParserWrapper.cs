namespace YoutubeContentLinksExtractor
{
    /// <summary>
    /// Extracts one video's links and returns them, or the error, as JSON.
    /// </summary>
    public interface IUltimateYoutubeParserWrapper
    {
        string ExtractJson(
            string videoUrl,
            string proxyUri,
            string proxyUserName,
            string proxyPassword,
            string youtubeUserName,
            string youtubePassword,
            string cookie,
            string[] prefixedPatterns,
            string nsignatureDecodeUrl);

        string ExtractJson(string videoUrl, string cookie, string[] prefixedPatterns, string nsignatureDecodeUrl);
    }
}
