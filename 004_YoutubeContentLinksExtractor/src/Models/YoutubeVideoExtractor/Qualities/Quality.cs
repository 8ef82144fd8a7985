/*
 * Describes one stream format: its itag, container format, quality label, content kind and audio
 * bitrate, all fixed at construction. Equality and hashing use all five fields, so equal instances
 * produce equal hashes and can serve as set or dictionary keys.
 */
using System;

namespace YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor.Qualities
{
	public class Quality
	{
		public enum ContentType
		{
			Undefined,
			VideoOnly,
			VideoWithAudio,
			Audio,
			HdVideoOnly
		}

		public int Itag { get; }
		public string Format { get; }
		public string QualityLabel { get; }
		public ContentType Type { get; }
		public int AudioBitrate { get; }

		public Quality(int itag, string format, string qualityLabel, ContentType type, int audioBitrate)
		{
			Itag = itag;
			Format = format;
			QualityLabel = qualityLabel;
			Type = type;
			AudioBitrate = audioBitrate;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Exact runtime type match is required, so an instance of a subclass never equals a
			// plain Quality, even with identical fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((Quality)obj);
		}

		private bool Equals(Quality other)
		{
			return Equals(Itag, other.Itag) && string.Equals(Format, other.Format) && string.Equals(QualityLabel, other.QualityLabel) && Equals(Type, other.Type) && Equals(AudioBitrate, other.AudioBitrate);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = Itag.GetHashCode();
				// A null string contributes 0, so two instances with null Format still hash alike;
				// unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing.
				hashCode = (hashCode * 397) ^ (Format != null ? Format.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (QualityLabel != null ? QualityLabel.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Type.GetHashCode();
				hashCode = (hashCode * 397) ^ AudioBitrate.GetHashCode();

				return hashCode;
			}
		}
	}
}
