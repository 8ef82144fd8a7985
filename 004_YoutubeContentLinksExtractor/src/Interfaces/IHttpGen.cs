using System.Net;

namespace YoutubeContentLinksExtractor.Interfaces
{
    /// <summary>
    /// Holds the cookies that the requests of the current thread carry.
    /// </summary>
    public interface IHttpGen
    {
        CookieContainer Cookie { get; }
    }
}
