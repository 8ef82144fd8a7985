namespace YoutubeContentLinksExtractor.Enums
{
    /// <summary>
    /// The site that a content info comes from.
    /// </summary>
    public enum SiteID
    {
        Youtube
    }
}
