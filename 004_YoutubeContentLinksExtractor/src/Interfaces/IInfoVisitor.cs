using YoutubeContentLinksExtractor.Models;

namespace YoutubeContentLinksExtractor.Interfaces
{
    /// <summary>
    /// Acts on the concrete info type that AbstractInfo.Visit hands over.
    /// </summary>
    public interface IInfoVisitor
    {
        void Visit(SingleVideoInfo info);
    }
}
