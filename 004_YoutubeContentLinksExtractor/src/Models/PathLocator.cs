/*
 * Mutable pair of video and audio file paths; the parameterless constructor leaves both null until
 * they are set.
 */
using System;

namespace YoutubeContentLinksExtractor.Models
{
    [Serializable]
    public class PathLocator
    {        
        public PathLocator()
        {
        }

        public PathLocator(string videoPath, string audioPath)
        {
            VideoPath = videoPath;
            AudioPath = audioPath;
        }

        public string VideoPath { get; set; }
        public string AudioPath { get; set; }
    }
}
