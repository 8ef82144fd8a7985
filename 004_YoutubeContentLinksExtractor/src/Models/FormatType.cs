/*
 * Wraps an integer container-format code with implicit conversions to and from int, so a constant
 * such as MP4 can be assigned directly to a FormatType and compared as an int. Each conversion
 * from an int builds a new instance.
 */
using System;

namespace YoutubeContentLinksExtractor.Models
{
    [Serializable]
    public class FormatType
    {
        int m_format;

        public const int UNKNOWN    = 0;
        public const int FLV        = 1;
        public const int MP4        = 2;
        public const int GP3        = 3;
        public const int AAC        = 4;
        public const int MPG        = 5;
        public const int WEBM        = 6;
        public const int MKV        = 7;

        public FormatType(int format)
        {
            m_format = format;
        }

        public int Format
        {
            get {
                return m_format;
            }
        }

        public static implicit operator FormatType(int type)
        {
            return new FormatType(type);
        }

        /// <summary>
        /// A null FormatType throws NullReferenceException here.
        /// </summary>
        public static implicit operator int(FormatType type)
        {
            return type.m_format;
        }

        /// <summary>
        /// Maps a known code to its lowercase file extension, for example 6 gives "webm"; UNKNOWN
        /// and any unlisted value give null, not an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (m_format)
            {
            case FLV:
                return "flv";
            case MP4:
                return "mp4";
            case GP3:
                return "3gp";
            case AAC:
                return "aac";
            case MPG:
                return "mpg";
            case WEBM:
                return "webm";
            case MKV:
                return "mkv";
            default:
                return null;
            }
        }
    }
}
