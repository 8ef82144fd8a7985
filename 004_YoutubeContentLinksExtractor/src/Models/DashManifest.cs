/*
 * Maps an MPEG-DASH Period, read by XmlSerializer into the Period, AdaptationSet and
 * AdaptationRepresentation classes below, into a flat list of DashManifest.Representation objects.
 * The DashManifest constructor keeps the parsed Period and walks every adaptation set and every
 * representation in it. It tags each one as video or audio from the set's MIME type and collects
 * its base URL and, when it has a segment list, its ordered segment URLs. The other classes only
 * hold XML data, and their property names match the manifest's element and attribute names, so
 * renaming one changes what XmlSerializer reads.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace YoutubeContentLinksExtractor.Models
{
    public class DashManifest
    {
        /// <summary>
        /// Representations is derived from Period in the constructor, so Json.NET serialization
        /// writes only Period and leaves this list out.
        /// </summary>
        [JsonIgnore]
        public List<Representation> Representations { get; }


        public Period Period { get; }

        /// <summary>
        /// Period and its AdaptationSet array must be non-null; a null array makes ToList throw
        /// ArgumentNullException before any representation is built.
        /// </summary>
        public DashManifest(Period period)
        {
            Period = period;

            Representations = ExtractRepresentations(Period.AdaptationSet.ToList());
        }

        /// <summary>
        /// Produces one Representation per AdaptationRepresentation, in document order, set by set;
        /// each set needs a non-null mimeType and Representation array, otherwise a
        /// NullReferenceException ends the walk.
        /// </summary>
        private List<Representation> ExtractRepresentations(List<AdaptationSet> adaptationSet)
        {
            var list = new List<Representation>();
            foreach (var set in adaptationSet)
            {
                // Only a MIME type starting with "video" counts as video, and the test is
                // case-sensitive; "audio/mp4", "text/vtt" and "Video/mp4" are all tagged Audio.
                var type = set.mimeType.StartsWith("video") ? Type.Video : Type.Audio;
                foreach (var representation in set.Representation)
                {
                    // A representation is segmented only when its own SegmentList holds at least
                    // one SegmentURL; an Initialization alone does not count, and the
                    // AdaptationSet's SegmentList plays no part here.
                    var hasSegment = representation.SegmentList?.SegmentURL != null && representation.SegmentList.SegmentURL.Length > 0;
                    var segments = new List<string>();
                    if (hasSegment)
                    {
                        // A non-blank initialization URL goes ahead of the media segments; for
                        // example, sourceURL "init" with media "s1" and "s2" yields ["init", "s1",
                        // "s2"].
                        if (!string.IsNullOrWhiteSpace(representation.SegmentList.Initialization?.sourceURL))
                        {
                            segments.Add(representation.SegmentList.Initialization.sourceURL);
                        }
                        // Media values are copied as they are, including null for a SegmentURL
                        // without a media attribute.
                        segments.AddRange(representation.SegmentList.SegmentURL.Select(s => s.media));
                    }
                    // When hasSegment is false the segment list is empty and BaseUrl is the only
                    // location carried, which is null if the BaseURL element was absent.
                    list.Add(new Representation(representation.id, type, representation.BaseURL, hasSegment, segments));
                }
            }
            return list;
        }

        /// <summary>
        /// Flattened view of one stream: its id, audio or video kind, base URL and, for segmented
        /// streams, the initialization URL followed by the media segment URLs. Setters are private,
        /// so the properties are fixed after construction, though the Segments list itself can
        /// still be modified.
        /// </summary>
        public class Representation
        {
            public Representation(int id, Type type, string baseUrl, bool hasSegment, List<string> segmentUrls)
            {
                Id = id;
                Type = type;
                BaseUrl = baseUrl;
                HasSegment = hasSegment;
                Segments = segmentUrls;
            }
            public int Id { get; private set; }
            public Type Type { get; private set; }
            public string BaseUrl { get; private set; }
            public bool HasSegment { get; private set; }
            public List<string> Segments { get; private set; }
        }
        /// <summary>
        /// Stream kind, decided only by the mimeType prefix of the adaptation set.
        /// </summary>
        public enum Type
        {
            Audio,
            Video
        }
    }

    /// <summary>
    /// XmlRoot makes XmlSerializer expect a top-level element named "Period", and XmlElement on
    /// AdaptationSet reads repeated AdaptationSet children straight into the array with no wrapper
    /// element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("Period")]
    public class Period
    {

        private AdaptationSet[] adaptationSetField;

        [System.Xml.Serialization.XmlElementAttribute("AdaptationSet")]
        public AdaptationSet[] AdaptationSet
        {
            get
            {
                return this.adaptationSetField;
            }
            set
            {
                this.adaptationSetField = value;
            }
        }
    }

    /// <summary>
    /// One AdaptationSet element: Role, SegmentList and Representation are child elements bound by
    /// name, while id, mimeType and subsegmentAlignment are attributes; an absent int or bool
    /// attribute leaves 0 or false.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AdaptationSet
    {

        private Role roleField;

        private SegmentList segmentListField;

        private AdaptationRepresentation[] representationField;

        private int idField;

        private string mimeTypeField;

        private bool subsegmentAlignmentField;

        public Role Role
        {
            get
            {
                return this.roleField;
            }
            set
            {
                this.roleField = value;
            }
        }

        /// <summary>
        /// Set-level segment timeline; DashManifest reads segment URLs only from each
        /// representation's own SegmentList, never from this one.
        /// </summary>
        public SegmentList SegmentList
        {
            get
            {
                return this.segmentListField;
            }
            set
            {
                this.segmentListField = value;
            }
        }

        /// <summary>
        /// XmlElement binds repeated Representation children directly, without a wrapper; they are
        /// read as AdaptationRepresentation, a different type from DashManifest.Representation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Representation")]
        public AdaptationRepresentation[] Representation
        {
            get
            {
                return this.representationField;
            }
            set
            {
                this.representationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Decides the audio or video split in DashManifest and must be present on every set that
        /// is flattened.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mimeType
        {
            get
            {
                return this.mimeTypeField;
            }
            set
            {
                this.mimeTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool subsegmentAlignment
        {
            get
            {
                return this.subsegmentAlignmentField;
            }
            set
            {
                this.subsegmentAlignmentField = value;
            }
        }
    }

    /// <summary>
    /// Role descriptor: schemeIdUri names the scheme and value is read as plain text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Role
    {

        private string schemeIdUriField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string schemeIdUri
        {
            get
            {
                return this.schemeIdUriField;
            }
            set
            {
                this.schemeIdUriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// Under MPEG-DASH, each S duration d is counted in timescale units per second, so timescale
    /// 1000 with d 5000 means a 5-second segment; startNumber is the number of the first segment.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SegmentList
    {

        private S[] segmentTimelineField;

        private int startNumberField;

        private int timescaleField;

        /// <summary>
        /// XmlArrayItem makes SegmentTimeline a wrapper element whose S children fill the array.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("S", IsNullable = false)]
        public S[] SegmentTimeline
        {
            get
            {
                return this.segmentTimelineField;
            }
            set
            {
                this.segmentTimelineField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startNumber
        {
            get
            {
                return this.startNumberField;
            }
            set
            {
                this.startNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int timescale
        {
            get
            {
                return this.timescaleField;
            }
            set
            {
                this.timescaleField = value;
            }
        }
    }

    /// <summary>
    /// One timeline entry held as a long; only the d (duration) attribute is bound, so any other S
    /// attribute, such as a repeat count, is not read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class S
    {

        private long dField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long d
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }
    }

    /// <summary>
    /// Optional attributes follow the XmlSerializer Specified pattern: audioSamplingRate, width,
    /// height, maxPlayoutRate and frameRate each have a bool companion with the Specified suffix,
    /// which is true when the attribute was present and decides whether it is written. Without
    /// checking the companion, an absent width reads as 0. The id, startWithSAP and bandwidth
    /// attributes have no such flag, so an absent value cannot be told apart from 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AdaptationRepresentation
    {

        private AudioChannelConfiguration audioChannelConfigurationField;

        private string baseUrlField;

        private RepresentationSegmentList segmentListField;

        private int idField;

        private string codecsField;

        private int audioSamplingRateField;

        private bool audioSamplingRateFieldSpecified;

        private int startWithSapField;

        private long bandwidthField;

        private int widthField;

        private bool widthFieldSpecified;

        private int heightField;

        private bool heightFieldSpecified;

        private int maxPlayoutRateField;

        private bool maxPlayoutRateFieldSpecified;

        private int frameRateField;

        private bool frameRateFieldSpecified;

        public AudioChannelConfiguration AudioChannelConfiguration
        {
            get
            {
                return this.audioChannelConfigurationField;
            }
            set
            {
                this.audioChannelConfigurationField = value;
            }
        }

        /// <summary>
        /// Element text of BaseURL, passed through unchanged as Representation.BaseUrl.
        /// </summary>
        public string BaseURL
        {
            get
            {
                return this.baseUrlField;
            }
            set
            {
                this.baseUrlField = value;
            }
        }

        /// <summary>
        /// This representation's own segment list; its SegmentURL entries decide
        /// Representation.HasSegment.
        /// </summary>
        public RepresentationSegmentList SegmentList
        {
            get
            {
                return this.segmentListField;
            }
            set
            {
                this.segmentListField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codecs
        {
            get
            {
                return this.codecsField;
            }
            set
            {
                this.codecsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int audioSamplingRate
        {
            get
            {
                return this.audioSamplingRateField;
            }
            set
            {
                this.audioSamplingRateField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this flag out of the XML itself; XmlSerializer pairs it with
        /// audioSamplingRate by the Specified suffix, so renaming either one breaks the pairing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool audioSamplingRateSpecified
        {
            get
            {
                return this.audioSamplingRateFieldSpecified;
            }
            set
            {
                this.audioSamplingRateFieldSpecified = value;
            }
        }

        /// <summary>
        /// Under MPEG-DASH, the stream access point type that segments start with.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startWithSAP
        {
            get
            {
                return this.startWithSapField;
            }
            set
            {
                this.startWithSapField = value;
            }
        }

        /// <summary>
        /// Under MPEG-DASH, the bit rate in bits per second, held as a long.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long bandwidth
        {
            get
            {
                return this.bandwidthField;
            }
            set
            {
                this.bandwidthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool widthSpecified
        {
            get
            {
                return this.widthFieldSpecified;
            }
            set
            {
                this.widthFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool heightSpecified
        {
            get
            {
                return this.heightFieldSpecified;
            }
            set
            {
                this.heightFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxPlayoutRate
        {
            get
            {
                return this.maxPlayoutRateField;
            }
            set
            {
                this.maxPlayoutRateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxPlayoutRateSpecified
        {
            get
            {
                return this.maxPlayoutRateFieldSpecified;
            }
            set
            {
                this.maxPlayoutRateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int frameRate
        {
            get
            {
                return this.frameRateField;
            }
            set
            {
                this.frameRateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool frameRateSpecified
        {
            get
            {
                return this.frameRateFieldSpecified;
            }
            set
            {
                this.frameRateFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// The value attribute is parsed as an int, so a non-numeric value makes deserialization throw.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AudioChannelConfiguration
    {

        private string schemeIdUriField;

        private int valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string schemeIdUri
        {
            get
            {
                return this.schemeIdUriField;
            }
            set
            {
                this.schemeIdUriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// An optional Initialization element plus repeated SegmentURL elements, bound directly into
    /// the array by XmlElement; with no SegmentURL children the array stays null, which
    /// DashManifest treats the same as an empty one.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RepresentationSegmentList
    {

        private Initialization initializationField;

        private SegmentURL[] segmentUrlField;

        public Initialization Initialization
        {
            get
            {
                return this.initializationField;
            }
            set
            {
                this.initializationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SegmentURL")]
        public SegmentURL[] SegmentURL
        {
            get
            {
                return this.segmentUrlField;
            }
            set
            {
                this.segmentUrlField = value;
            }
        }
    }

    /// <summary>
    /// Only sourceURL is read, and DashManifest skips a blank value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Initialization
    {

        private string sourceUrlField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sourceURL
        {
            get
            {
                return this.sourceUrlField;
            }
            set
            {
                this.sourceUrlField = value;
            }
        }
    }

    /// <summary>
    /// The media attribute holds a segment URL and is copied verbatim into Representation.Segments.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SegmentURL
    {

        private string mediaField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string media
        {
            get
            {
                return this.mediaField;
            }
            set
            {
                this.mediaField = value;
            }
        }
    }
}
