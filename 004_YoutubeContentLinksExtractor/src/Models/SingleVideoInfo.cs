using System.Collections.Generic;

using YoutubeContentLinksExtractor.Interfaces;
using YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor;

namespace YoutubeContentLinksExtractor.Models
{
    /// <summary>
    /// One video with a track per stream and, when the site gives one, its DASH manifest.
    /// </summary>
    public class SingleVideoInfo : AbstractInfo
    {
        public List<YoutubeTrackEntity> m_tracks = new List<YoutubeTrackEntity>();
        public DashManifest m_dashManifest;

        public override bool CanHaveManyDifferentVideos()
        {
            return false;
        }

        public override string GetUrlType()
        {
            return "video";
        }

        public override void Visit(IInfoVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
