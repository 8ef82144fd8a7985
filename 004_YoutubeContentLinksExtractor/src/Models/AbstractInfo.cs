using System;
using YoutubeContentLinksExtractor.Enums;
using YoutubeContentLinksExtractor.Interfaces;

namespace YoutubeContentLinksExtractor.Models
{
    /// <summary>
    /// Base content info class. 
    /// </summary>
    [Serializable]
    public abstract class AbstractInfo
    {
        /// <summary>
        /// Source page address for this item.
        /// </summary>
        public string m_url;

        public string m_redirectUrl;
        public SiteID m_siteID;
        public string m_title;
        public string m_thumbnail;

        public string m_videoID;

        /// <summary>
        /// Copied along with the other fields in CopyTo.
        /// </summary>
        public bool m_verificationBadges;


        /// <summary>
        /// This property indicating ability of this info class to support multiples videos object in processing tasks
        /// </summary>
        public abstract bool CanHaveManyDifferentVideos();

        /// <summary>
        /// UrlType returned from global classification url function
        /// </summary>
        public abstract string GetUrlType();

        /// <summary>
        /// Double-dispatch entry point so visitors can act on the concrete info type.
        /// </summary>
        public abstract void Visit(IInfoVisitor visitor);

        /// <summary>
        /// Copies only the base fields. Derived types must copy their own fields separately, and a
        /// field added here must also be added below.
        /// </summary>
        public void CopyTo(AbstractInfo info)
        {
            info.m_url = m_url;
            info.m_redirectUrl = m_redirectUrl;
            info.m_siteID = m_siteID;
            info.m_title = m_title;
            info.m_thumbnail = m_thumbnail;
            info.m_videoID = m_videoID;
            info.m_verificationBadges = m_verificationBadges;
        }
    }
}
