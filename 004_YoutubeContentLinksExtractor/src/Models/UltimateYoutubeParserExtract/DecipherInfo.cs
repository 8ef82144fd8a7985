namespace YoutubeContentLinksExtractor.Models.UltimateYoutubeParserExtract
{
    /// <summary>
    /// The player script's signature timestamp and the script pieces that decipher the links.
    /// </summary>
    public class DecipherInfo
    {
        public string Timestamp { get; set; }
        public string JsCode { get; set; }
    }
}
