using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using YoutubeContentLinksExtractor.Enums;
using YoutubeContentLinksExtractor.Exceptions;
using YoutubeContentLinksExtractor.Interfaces;
using YoutubeContentLinksExtractor.Models;
using static YoutubeContentLinksExtractor.Models.AbstractSite;
using YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor;
using YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor.Qualities;
using YoutubeContentLinksExtractor.NDecipher;
using YoutubeContentLinksExtractor.Tools;

namespace YoutubeContentLinksExtractor.Services
{
    /// <summary>
    /// Reads one video's watch page, player script and DASH manifest into a SingleVideoInfo with a
    /// track per stream, each address carrying its decoded n.
    /// </summary>
    internal class UltimateYoutubeParser
    {
        /// <summary>
        /// Codes carried by ParserException. The tests expect 1 for an address without a video id
        /// and 3 for a video the site won't play.
        /// </summary>
        private const int NoVideoIdError = 1;
        private const int NoPlayerResponseError = 2;
        private const int NotPlayableError = 3;

        /// <summary>
        /// Group 1 keeps the "?n=" or "&amp;n=" in front of the value, so a replacement swaps only
        /// group 2.
        /// </summary>
        private static readonly Regex NParameter = new Regex(@"([?&]n=)([^&]*)");

        private readonly IHttpOperations _httpOperations;
        private readonly IHttpGen _httpGen;
        private readonly string _nsignatureDecodeUrl;
        private readonly Patterns _patterns;
        private readonly ILogger _logger;

        public UltimateYoutubeParser(IHttpOperations httpOperations, IHttpGen httpGen, string nsignatureDecodeUrl, Patterns patterns, ILogger logger)
        {
            _httpOperations = httpOperations;
            _httpGen = httpGen;
            _nsignatureDecodeUrl = nsignatureDecodeUrl;
            _patterns = patterns;
            _logger = logger;
        }

        /// <summary>
        /// Raised before Parse throws for a video that the site won't play.
        /// </summary>
        public event Action<YoutubeIssue> IssueOccurred;

        public string DecipherTimestamp { get; private set; }

        /// <summary>
        /// The player script's pieces that decipher signatures and n values, joined by new lines.
        /// </summary>
        public string DecipherJsCode { get; private set; }

        /// <summary>
        /// cookie, when not empty, is a JSON array of SerializeableCookie that every request of this
        /// parse carries. pageData.Data, when set, is used instead of downloading pageData.Url.
        /// </summary>
        public SingleVideoInfo Parse(PageData pageData, string cookie)
        {
            var videoId = GetVideoId(pageData.Url);
            if (string.IsNullOrEmpty(videoId))
            {
                throw new ParserException($"No video id in the address {pageData.Url}", NoVideoIdError);
            }
            _logger?.LogInfo($"Video id {videoId}");

            if (string.IsNullOrEmpty(cookie) == false)
            {
                // The cookies go in before the first request, so the watch page is already fetched
                // as the signed-in user.
                _httpGen.Cookie.Add(SerializeableCookie.Convert(JsonConvert.DeserializeObject<List<SerializeableCookie>>(cookie)));
                _logger?.LogInfo("Cookies added");
            }

            var page = pageData.Data ?? _httpOperations.RequestSource(pageData.Url);
            var player = ReadPlayerResponse(page);
            var status = (string)player.SelectToken("playabilityStatus.status");
            // Any status but "OK" stops the parse, including null when playabilityStatus is
            // absent. Only LOGIN_REQUIRED maps to LoginRequired; every other status maps to
            // VideoUnavailable.
            if (status != "OK")
            {
                _logger?.LogError($"Playability status {status}");
                IssueOccurred?.Invoke(new YoutubeIssue
                {
                    Type = status == "LOGIN_REQUIRED" ? YoutubeIssueTypes.LoginRequired : YoutubeIssueTypes.VideoUnavailable
                });
                throw new ParserException((string)player.SelectToken("playabilityStatus.reason"), NotPlayableError);
            }

            // The script is read only after the playability check, so an unplayable video costs no
            // script download.
            var nDecipher = ReadPlayerScript(page, pageData.Url);

            // Track order is formats, then adaptiveFormats, then the DASH representations. The
            // tests index tracks by this order.
            var tracks = player.SelectTokens("streamingData.formats[*]")
                .Select(f => ReadTrack(f, Quality.ContentType.VideoWithAudio))
                .Concat(player.SelectTokens("streamingData.adaptiveFormats[*]")
                    .Select(f => ReadTrack(f, ((string)f["mimeType"]).StartsWith("audio") ? Quality.ContentType.Audio : Quality.ContentType.VideoOnly)))
                .ToList();
            _logger?.LogInfo($"{tracks.Count} tracks in the page");

            DashManifest dashManifest = null;
            var dashManifestUrl = (string)player.SelectToken("streamingData.dashManifestUrl");
            if (dashManifestUrl != null)
            {
                // The manifest parser gives null for empty or non-MPD text. That case adds no DASH
                // tracks and leaves m_dashManifest null.
                dashManifest = new DashManifestParser().Parse(_httpOperations.RequestSource(dashManifestUrl));
                foreach (var representation in dashManifest?.Representations ?? new List<DashManifest.Representation>())
                {
                    var type = representation.Type == DashManifest.Type.Video ? Quality.ContentType.VideoOnly : Quality.ContentType.Audio;
                    // A DASH track has no length, container, label or bitrate, and its
                    // representation id stands as the itag.
                    tracks.Add(new YoutubeTrackEntity(representation.BaseUrl, 0, new Quality(representation.Id, null, null, type, 0), isDash: true));
                }
                _logger?.LogInfo($"DASH manifest with {dashManifest?.Representations.Count ?? 0} representations");
            }

            // This runs after the DASH tracks are added, so their addresses get a decoded n too.
            if (nDecipher.CanUse)
            {
                DecodeN(nDecipher, tracks);
            }

            return new SingleVideoInfo
            {
                m_url = pageData.Url,
                m_videoID = videoId,
                m_title = (string)player.SelectToken("videoDetails.title"),
                m_thumbnail = (string)player.SelectTokens("videoDetails.thumbnail.thumbnails[*].url").LastOrDefault(),
                m_siteID = SiteID.Youtube,
                m_tracks = tracks,
                m_dashManifest = dashManifest
            };
        }

        /// <summary>
        /// The v query value, or the path of a youtu.be address; null when there is none.
        /// </summary>
        private static string GetVideoId(string url)
        {
            // A relative or malformed address gives null, which becomes error 1.
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) == false)
            {
                return null;
            }
            if (uri.Host == "youtu.be")
            {
                return uri.AbsolutePath.Trim('/');
            }
            // The first non-empty v wins, so "?list=x&v=abc&t=5" gives "abc" and "watch?v=" gives
            // null. The value is not unescaped.
            var match = Regex.Match(uri.Query, @"[?&]v=([^&]+)");
            return match.Success ? match.Groups[1].Value : null;
        }

        private static JObject ReadPlayerResponse(string page)
        {
            var match = Regex.Match(page, @"ytInitialPlayerResponse\s*=\s*\{");
            if (match.Success == false)
            {
                throw new ParserException("No player response in the page", NoPlayerResponseError);
            }
            // The substring starts at the '{'. JObject.Load reads just that one object, so the
            // ";</script>…" after it is never parsed.
            using (var reader = new JsonTextReader(new StringReader(page.Substring(match.Index + match.Length - 1))))
            {
                return JObject.Load(reader);
            }
        }

        /// <summary>
        /// Downloads the player script, sets DecipherTimestamp and DecipherJsCode, and gives the n
        /// decipher: with the script's n function when its name is found, else from the service.
        /// </summary>
        private INSignatureDecipher ReadPlayerScript(string page, string pageUrl)
        {
            // BaseJs is tried before the Assets patterns.
            var scriptUrl = FirstMatch(new[] { _patterns.BaseJs }.Concat(_patterns.Assets), page);
            // With no script address, the patterns below run over no text and find nothing.
            var script = "";
            if (scriptUrl != null)
            {
                scriptUrl = new Uri(new Uri(pageUrl), scriptUrl).AbsoluteUri;
                _logger?.LogInfo($"Player script {scriptUrl}");
                script = _httpOperations.RequestSource(scriptUrl);
            }

            DecipherTimestamp = FirstMatch(_patterns.Timestamp, script);
            _logger?.LogInfo($"Signature timestamp {DecipherTimestamp}");

            string nFunctionCode = null;
            var nFunctionName = FirstMatch(new[] { _patterns.NCipherNameFunc }, script);
            if (nFunctionName != null)
            {
                // The patterns hold other braces, so the name goes in by Replace, not string.Format.
                var escapedName = Regex.Escape(nFunctionName);
                // A missing argument list or body interpolates as empty, giving e.g. "function
                // Nq(){}".
                var arguments = FirstMatch(new[] { _patterns.NCipherArguments?.Replace("{0}", escapedName) }, script);
                var body = FirstMatch(new[] { _patterns.NCipherBody?.Replace("{0}", escapedName) }, script);
                nFunctionCode = $"function {nFunctionName}({arguments}){{{body}}}";
                _logger?.LogInfo($"n function {nFunctionName}");
            }

            // Pieces go in the order global variable, decipher, n function. Null pieces are
            // dropped so no blank lines appear.
            var pieces = new[] { FirstMatch(_patterns.DecipherGlobalVar, script), FirstMatch(_patterns.Decipher, script), nFunctionCode };
            DecipherJsCode = string.Join("\n", pieces.Where(p => p != null));

            return nFunctionCode != null
                ? new RemoteNSignatureDecipher(nFunctionCode, _nsignatureDecodeUrl)
                : new RemoteNSignatureDecipher(_nsignatureDecodeUrl);
        }

        /// <summary>
        /// Group 1 of the first pattern that matches, or null.
        /// </summary>
        private static string FirstMatch(IEnumerable<string> patterns, string input)
        {
            // Patterns are tried in the given order and null ones are skipped. A matching pattern
            // without a group 1 gives "", not null.
            return patterns
                .Where(p => p != null)
                .Select(p => Regex.Match(input, p))
                .FirstOrDefault(m => m.Success)?.Groups[1].Value;
        }

        /// <summary>
        /// A format with signatureCipher gets its url with the still enciphered signature as the
        /// last parameter, and is marked protected for the caller to decipher.
        /// </summary>
        private static YoutubeTrackEntity ReadTrack(JToken format, Quality.ContentType type)
        {
            // "video/mp4; codecs=…" gives "mp4". A missing mimeType gives "".
            var container = Regex.Match((string)format["mimeType"] ?? "", @"/([^;]+)").Groups[1].Value;
            // Only audio keeps a bitrate, converted from bit/s to kbit/s: 160000 gives 160.
            var audioBitrate = type == Quality.ContentType.Audio ? (int)((long?)format["bitrate"] ?? 0) / 1000 : 0;
            var quality = new Quality((int)format["itag"], container, (string)format["qualityLabel"], type, audioBitrate);
            // A missing or unparsable contentLength leaves the length at 0.
            ulong.TryParse((string)format["contentLength"], out var length);

            var url = (string)format["url"];
            if (url != null)
            {
                return new YoutubeTrackEntity(url, length, quality);
            }

            // Each value splits at its first '=' only, so values holding '=' survive, and a part
            // without '=' maps to "". A repeated key throws in ToDictionary, and a missing url, sp
            // or s throws below.
            var cipher = ((string)format["signatureCipher"]).Split('&')
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => Unescape(p.Length > 1 ? p[1] : ""));
            // With sp "sig" and s "ABC", "…&n=X" becomes "…&n=X&sig=ABC". The signature stays
            // last, which the caller finds by LastIndexOf("&sig=").
            return new YoutubeTrackEntity($"{cipher["url"]}&{cipher["sp"]}={cipher["s"]}", length, quality, isProtected: true);
        }

        private static string Unescape(string value)
        {
            var text = value;
            // "%2B" becomes '+' and a literal '+' becomes a space, as the rule test shows.
            HexOperations.fromUTF8toString(value, ref text);
            return text;
        }

        /// <summary>
        /// Decodes the n values of all tracks in one call and puts each back into its address.
        /// </summary>
        private void DecodeN(INSignatureDecipher nDecipher, List<YoutubeTrackEntity> tracks)
        {
            // Tracks without an n are left as they are.
            var tracksWithN = tracks.Where(t => t.Url != null && NParameter.IsMatch(t.Url)).ToList();
            if (tracksWithN.Count == 0)
            {
                return;
            }

            // One call for all values. The results are matched back by index, so they must come in
            // the same order and count, repeats included.
            var decoded = nDecipher.Decode(tracksWithN.Select(t => NParameter.Match(t.Url).Groups[2].Value).ToList());
            for (var i = 0; i < tracksWithN.Count; i++)
            {
                var value = decoded[i];
                // Only the first n is replaced. A lambda is used so that a '$' in the decoded
                // value is not read as a substitution.
                tracksWithN[i].Url = NParameter.Replace(tracksWithN[i].Url, m => m.Groups[1].Value + value, 1);
            }
            _logger?.LogInfo($"Decoded the n of {tracksWithN.Count} tracks");
        }
    }
}
