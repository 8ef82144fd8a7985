using System.Net;

namespace YoutubeContentLinksExtractor.Interfaces
{
    /// <summary>
    /// Downloads a page or script as text.
    /// </summary>
    public interface IHttpOperations
    {
        string RequestSource(string url, WebHeaderCollection headers = null, string authKey = null, bool withCookies = true);
    }
}
