/*
 * Drives the extractor end to end against a local video site server and also checks its helpers
 * directly. Each extraction fact calls the wrapper with a watch URL on that server, the pattern
 * lines from patterns.txt and a decode URL template. It then parses the JSON the wrapper returns
 * and checks titles, tracks, errors and the decipher data, downloading tracks back from the same
 * server to compare sizes. The rule tests need no server and cover pattern sorting, percent
 * decoding and manifest parsing.
 */
using System.IO;
using System.Linq;
using System.Net;

using Newtonsoft.Json.Linq;
using VideoSiteStub;
using Xunit;
using YoutubeContentLinksExtractor;
using YoutubeContentLinksExtractor.Models;
using YoutubeContentLinksExtractor.Models.YoutubeVideoExtractor.Qualities;
using YoutubeContentLinksExtractor.NDecipher;
using YoutubeContentLinksExtractor.Tools;

namespace Tests
{
    /// <summary>
    /// The extractor's jobs through its wrapper, against the stand-in video site.
    /// </summary>
    public class ExtractorTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server; Address is
        /// joined straight to paths such as watch?v= and decode?nsigs=, so it has to end with a
        /// separator.
        /// </summary>
        private readonly VideoSiteServer _site = VideoSiteServer.StartOnFreePort();

        /// <summary>
        /// xUnit calls this after each test, which stops that test's server.
        /// </summary>
        public void Dispose() => _site.Dispose();

        private JObject Extract(string videoId, string cookie = null, string decodeUrl = null)
        {
            // Read from the output directory on every call, so patterns.txt has to be copied next
            // to the test binaries.
            var patterns = File.ReadAllLines(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "patterns.txt"));
            // The decode template's {0} receives the signatures to decode; by default it points at
            // the server's own decode endpoint.
            var json = new UltimateYoutubeParserWrapper().ExtractJson(
                $"{_site.Address}watch?v={videoId}", cookie, patterns, decodeUrl ?? _site.Address + "decode?nsigs={0}");
            // The wrapper returns JSON for failures as well, with details under Error, so parsing
            // never depends on success.
            return JObject.Parse(json);
        }

        /// <summary>
        /// DownloadData throws WebException on an error status, so a bad track URL fails the test
        /// rather than returning bytes.
        /// </summary>
        private static byte[] Download(string url) => new WebClient().DownloadData(url);

        [Fact]
        public void CatalogueVideoGivesEveryTrackWithItsDecodedN()
        {
            var result = Extract("stubPlain01");
            var video = result["SingleVideoInfo"];

            Assert.Equal("Plain stand-in video", (string)video["m_title"]);
            Assert.EndsWith("/vi/stubPlain01/hqdefault.jpg", (string)video["m_thumbnail"]);
            var tracks = video["m_tracks"].ToList();
            // Each track is flattened to itag, format, label, content type name and audio bitrate;
            // the audio track has an empty label, giving the double space in "251 webm  Audio
            // 160".
            Assert.Equal(new[] { "18 mp4 360p VideoWithAudio 0", "137 mp4 1080p VideoOnly 0", "251 webm  Audio 160" },
                tracks.Select(t => t["QualityInfo"]).Select(q => $"{q["Itag"]} {q["Format"]} {q["QualityLabel"]} {(Quality.ContentType)(int)q["Type"]} {q["AudioBitrate"]}"));
            // Protected tracks are skipped here because their URL only works after the signature
            // is deciphered below.
            foreach (var track in tracks.Where(t => !(bool)t["IsProtected"]))
            {
                Assert.Equal((int)track["Length"], Download((string)track["Url"]).Length);
            }

            // The caller deciphers the protected track's signature, here as the player script would.
            var protectedUrl = (string)tracks[1]["Url"];
            // The +5 skips the characters of "&sig=", so sig must be the last parameter of the
            // URL.
            var signature = protectedUrl.Substring(protectedUrl.LastIndexOf("&sig=") + 5);
            Assert.True((bool)tracks[1]["IsProtected"]);
            Assert.Equal(6144, Download(protectedUrl.Replace("&sig=" + signature, "&sig=" + VideoSiteServer.DecipherSignature(signature))).Length);

            // DecipherInfo carries the player timestamp and the script pieces cut out by the
            // patterns, which the checks below find by fragment.
            Assert.Equal("19876", (string)result["DecipherInfo"]["Timestamp"]);
            var jsCode = (string)result["DecipherInfo"]["JsCode"];
            Assert.Contains("var Hx={Rv:", jsCode);
            Assert.Contains("Sg=function(a){a=a.split(\"\");", jsCode);
            Assert.Contains("function Nq(a){var b=a.split(\"\");b.reverse();b.push(b.shift());return b.join(\"\")}", jsCode);
            Assert.Contains("[INFO] Finish parsing | ExtractJson", result["logs"].Values<string>());
        }

        [Fact]
        public void VideoWithManifestGivesItsDashTracks()
        {
            var video = Extract("stubDash002")["SingleVideoInfo"];

            // The manifest is serialized as nested objects, Period then AdaptationSet.
            Assert.Equal(2, video["m_dashManifest"]["Period"]["AdaptationSet"].Count());
            var dashTracks = video["m_tracks"].Where(t => (bool)t["IsDash"]).ToList();
            Assert.Equal(new[] { "136 VideoOnly", "140 Audio" },
                dashTracks.Select(t => $"{t["QualityInfo"]["Itag"]} {(Quality.ContentType)(int)t["QualityInfo"]["Type"]}"));
            Assert.All(dashTracks, t => Assert.NotEmpty(Download((string)t["Url"])));
        }

        [Theory]
        [InlineData("", 1, YoutubeIssueTypes.ParsingError)]
        [InlineData("unknownVid0", 3, YoutubeIssueTypes.VideoUnavailable)]
        [InlineData("stubSignIn3", 3, YoutubeIssueTypes.LoginRequired)]
        public void FailuresBecomeAnErrorWithCodeAndIssue(string videoId, int code, YoutubeIssueTypes issue)
        {
            var result = Extract(videoId);

            // SingleVideoInfo is present as a JSON null; if the key were missing, the indexer
            // would return null and ToObject would throw.
            Assert.Null(result["SingleVideoInfo"].ToObject<object>());
            Assert.Equal(code, (int)result["Error"]["Code"]);
            // Code 3 appears for two different issues, so only Issue.Type tells an unavailable
            // video from one needing sign-in.
            Assert.Equal(issue, (YoutubeIssueTypes)(int)result["Error"]["Issue"]["Type"]);
        }

        [Fact]
        public void SignInVideoOpensWithItsCookie()
        {
            // The cookie is a JSON array of cookie objects; with it, the id that yields
            // LoginRequired above now opens.
            var result = Extract("stubSignIn3", "[{\"Domain\":\"127.0.0.1\",\"Name\":\"SID\",\"Value\":\"stub-session\",\"Path\":\"/\"}]");

            Assert.Equal("Stand-in video behind sign-in", (string)result["SingleVideoInfo"]["m_title"]);
            Assert.Equal(2048, Download((string)result["SingleVideoInfo"]["m_tracks"][0]["Url"]).Length);
        }

        [Fact]
        public void DecodeServiceWhereNothingListensGivesCode76()
        {
            // Port 1 has no listener, so the decode request fails to connect and the wrapper
            // reports code 76.
            var result = Extract("stubPlain01", decodeUrl: "http://127.0.0.1:1/decode?nsigs={0}");

            Assert.Equal(76, (int)result["Error"]["Code"]);
        }

        [Fact]
        public void DecodeKeepsOrderAndCountWithRepeatedSignatures()
        {
            var decipher = new RemoteNSignatureDecipher("", _site.Address + "decode?nsigs={0}");

            // The server reverses each string and moves its first character to the end, so "abc"
            // becomes "cba" and then "bac"; the repeated "abc" must come back twice, in its place.
            Assert.Equal(new[] { "cba", "fed", "cba" }.Select(s => s.Substring(1) + s[0]), decipher.Decode(new[] { "abc", "def", "abc" }));
        }
    }

    /// <summary>
    /// The rules that the extractor's jobs rest on.
    /// </summary>
    public class ExtractorRuleTests
    {
        [Fact]
        public void PatternsAreSortedByTheirCaseInsensitivePrefix()
        {
            // Lines are sorted by the text before the colon, ignoring case, so "DECIPHER:b" joins
            // the decipher list.
            var patterns = new Patterns(new[]
            {
                "decipher:a", "DECIPHER:b", "decipherGlobalVar:c", "assets:d", "timestamp:e",
                "nCipherArguments:f", "nCipherBody:g", "nCipherNameFunc:h", "baseJs:i", "baseJs:j", "unknown:k"
            });

            Assert.Equal(new[] { "a", "b" }, patterns.Decipher);
            Assert.Equal(new[] { "c" }, patterns.DecipherGlobalVar);
            Assert.Equal(new[] { "d" }, patterns.Assets);
            Assert.Equal(new[] { "e" }, patterns.Timestamp);
            // Single-valued patterns keep the last line, so of the two baseJs lines "j" wins;
            // "unknown:k" lands in none of the checked lists.
            Assert.Equal("f g h j", $"{patterns.NCipherArguments} {patterns.NCipherBody} {patterns.NCipherNameFunc} {patterns.BaseJs}");
        }

        [Fact]
        public void PercentDecodingKeepsAnEncodedPlusAndReadsALiteralPlusAsSpace()
        {
            var text = "";

            // The result goes through the ref argument and the return value reports success; "%2B"
            // decodes to a kept "+" while a bare "+" becomes a space.
            Assert.True(HexOperations.fromUTF8toString("s%3Da%2Bb+c", ref text));
            Assert.Equal("s=a+b c", text);
        }

        [Theory]
        [InlineData("")]
        [InlineData("<html><body>Not a manifest</body></html>")]
        [InlineData("<MPD xmlns=\"urn:mpeg:dash:schema:mpd:2011\"></MPD>")]
        public void ManifestParserGivesNullForEmptyOrNonMpdInput(string content)
        {
            // An MPD root with no content is also rejected, not just text that isn't an MPD.
            Assert.Null(new DashManifestParser().Parse(content));
        }
    }
}
