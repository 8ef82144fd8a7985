namespace YoutubeContentLinksExtractor.Models
{
    /// <summary>
    /// Base for site handlers. PageData pairs a fetched page's URL with its raw content.
    /// </summary>
    internal abstract class AbstractSite
    {
        protected AbstractSite()
        {
        }

        public struct PageData
        {
            // ReSharper disable once MemberCanBePrivate.Global
            internal string Url;

            // ReSharper disable once MemberCanBePrivate.Global
            internal string Data;
        }
    }
}
