/*
 * Describes one downloadable track: its Url, length, the Quality it carries, and flags for
 * protected and segmented delivery. Url is the only settable property, and both Equals and
 * GetHashCode read it. Changing Url on an instance already stored as a set or dictionary key would
 * therefore leave it under a stale hash.
 */
using YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor.Qualities;

namespace YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor
{
	public class YoutubeTrackEntity
	{
		public YoutubeTrackEntity(string url, ulong length, Quality qualityInfo, bool isProtected = false, bool isDash = false)
		{
			Url = url;
			Length = length;
			QualityInfo = qualityInfo;
			IsProtected = isProtected;
			IsDash = isDash;
		}

		public bool IsDash { get; }

		public string Url { get; set; }

		public ulong Length { get; }

		public Quality QualityInfo { get; }

		public bool IsProtected { get; }

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((YoutubeTrackEntity) obj);
		}

		protected bool Equals(YoutubeTrackEntity other)
		{
			// Differing segmented-stream or protected flags make otherwise identical tracks unequal.
			if (IsDash != other.IsDash || IsProtected != other.IsProtected) return false;

			// Only the itag of QualityInfo is compared, so two tracks with the same itag, Url,
			// Length and flags are equal even if their other Quality fields differ.
			return Equals(QualityInfo.Itag, other.QualityInfo.Itag) && string.Equals(Url, other.Url) && Equals(Length, other.Length);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = 0;
				// QualityInfo and Url must be non-null here, since both are dereferenced without a
				// null check.
				hashCode = (hashCode * 397) ^ QualityInfo.Itag.GetHashCode();
				hashCode = (hashCode * 397) ^ Url.GetHashCode();
				hashCode = (hashCode * 397) ^ Length.GetHashCode();
				hashCode = (hashCode * 397) ^ IsDash.GetHashCode();
				hashCode = (hashCode * 397) ^ IsProtected.GetHashCode();

				return hashCode;
			}
		}
	}
}
