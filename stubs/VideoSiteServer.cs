// Stand-in (stubs/) for the video site and the n-signature decoding service, which can't be reached
// here. It answers from catalogue.json and from the request: watch pages, the player script base.js,
// DASH manifests, n-signature decoding and the streams themselves, all on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

using Newtonsoft.Json.Linq;

namespace VideoSiteStub
{
    public class VideoSiteServer : IDisposable
    {
        private const string PlayerScriptPath = "/s/player/3f2a9c1d/player_ias.vflset/en_US/base.js";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder = AppDomain.CurrentDomain.BaseDirectory;
        private readonly JArray _catalogue;

        /// <summary>
        /// The server's address, ending with '/'.
        /// </summary>
        public string Address { get; }

        public VideoSiteServer(int port)
        {
            _catalogue = JArray.Parse(File.ReadAllText(Path.Combine(_folder, "catalogue.json")));
            Address = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static VideoSiteServer StartOnFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new VideoSiteServer(port);
        }

        public void Dispose() => _listener.Close();

        /// <summary>
        /// Undoes the n scramble, as the player script's n function does: reverse, then move the
        /// first character to the end.
        /// </summary>
        public static string DecodeN(string n)
        {
            var chars = n.Reverse().ToList();
            chars.Add(chars[0]);
            chars.RemoveAt(0);
            return new string(chars.ToArray());
        }

        /// <summary>
        /// Undoes the signature scramble, as the player script's signature function does: reverse,
        /// then drop the first two characters.
        /// </summary>
        public static string DecipherSignature(string s) => new string(s.Reverse().Skip(2).ToArray());

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Send(context.Response, 500, "text/plain", e.Message);
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var query = request.QueryString;
            var path = request.Url.AbsolutePath;
            var video = Find(query["v"]);
            if (path == "/watch")
                Send(response, 200, "text/html; charset=utf-8", WatchPage(query["v"], video, request.Headers["Cookie"]));
            else if (path == PlayerScriptPath)
                Send(response, 200, "text/javascript", File.ReadAllText(Path.Combine(_folder, "base.js")));
            else if (path == "/dash" && video?["manifest"] != null)
                Send(response, 200, "application/dash+xml", Manifest(video));
            else if (path == "/decode")
                Send(response, 200, "application/json", new JObject { ["DecodedNSignature"] = string.Join(";", query["nsigs"].Split(';').Select(DecodeN)) }.ToString());
            else if (path == "/videoplayback")
                Stream(request, response);
            else
                Send(response, 404, "text/plain", "Not found");
        }

        private JObject Find(string id) => _catalogue.Children<JObject>().FirstOrDefault(v => (string)v["id"] == id);

        /// <summary>
        /// A scrambled value that belongs to one stream of one video.
        /// </summary>
        private static string Scrambled(string id, int itag, string salt)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes($"{id}/{itag}/{salt}"));
                return BitConverter.ToString(hash).Replace("-", "").Substring(0, 16);
            }
        }

        private string StreamUrl(string id, int itag) => $"{Address}videoplayback?id={id}&itag={itag}&n={Scrambled(id, itag, "n")}";

        private string WatchPage(string id, JObject video, string cookieHeader)
        {
            var signInCookie = (string)video?["signInCookie"];
            var cookies = (cookieHeader ?? "").Split(';').Select(c => c.Trim());
            var status = video == null ? "ERROR" : signInCookie != null && !cookies.Contains(signInCookie) ? "LOGIN_REQUIRED" : "OK";

            var player = new JObject
            {
                ["playabilityStatus"] = new JObject
                {
                    ["status"] = status,
                    ["reason"] = status == "ERROR" ? "Video unavailable" : status == "LOGIN_REQUIRED" ? "Sign in to view this video" : null
                }
            };
            if (status == "OK")
            {
                player["videoDetails"] = new JObject
                {
                    ["videoId"] = id,
                    ["title"] = video["title"],
                    ["thumbnail"] = new JObject
                    {
                        ["thumbnails"] = new JArray(
                            new JObject { ["url"] = $"{Address}vi/{id}/default.jpg" },
                            new JObject { ["url"] = $"{Address}vi/{id}/hqdefault.jpg" })
                    }
                };
                var streamingData = new JObject
                {
                    ["formats"] = new JArray(video["formats"].Select(f => PageFormat(id, f))),
                    ["adaptiveFormats"] = new JArray(video["adaptiveFormats"].Select(f => PageFormat(id, f)))
                };
                if (video["manifest"] != null)
                    streamingData["dashManifestUrl"] = $"{Address}dash?v={id}";
                player["streamingData"] = streamingData;
            }

            return "<!DOCTYPE html><html><head><title>Video</title></head><body>"
                + $"<script>var ytcfg={{\"jsUrl\":\"{PlayerScriptPath}\",\"assets\":{{\"js\":\"{PlayerScriptPath}\"}}}};</script>"
                + $"<script>var ytInitialPlayerResponse = {player.ToString(Newtonsoft.Json.Formatting.None)};</script>"
                + "</body></html>";
        }

        private JObject PageFormat(string id, JToken format)
        {
            var itag = (int)format["itag"];
            var result = new JObject
            {
                ["itag"] = itag,
                ["mimeType"] = format["mimeType"],
                ["bitrate"] = format["bitrate"],
                ["contentLength"] = ((long)format["contentLength"]).ToString()
            };
            if (format["qualityLabel"] != null)
                result["qualityLabel"] = format["qualityLabel"];
            if (format["ciphered"] != null)
                result["signatureCipher"] = $"s={Scrambled(id, itag, "s")}&sp=sig&url={Uri.EscapeDataString(StreamUrl(id, itag))}";
            else
                result["url"] = StreamUrl(id, itag);
            return result;
        }

        private string Manifest(JObject video)
        {
            XNamespace ns = "urn:mpeg:dash:schema:mpd:2011";
            var id = (string)video["id"];
            var sets = video["adaptiveFormats"]
                .GroupBy(f => ((string)f["mimeType"]).Split(';')[0])
                .Select((set, index) => new XElement(ns + "AdaptationSet",
                    new XAttribute("id", index),
                    new XAttribute("mimeType", set.Key),
                    new XAttribute("subsegmentAlignment", "true"),
                    set.Select(f => new XElement(ns + "Representation",
                        new XAttribute("id", (int)f["itag"]),
                        new XAttribute("bandwidth", (long)f["bitrate"]),
                        new XElement(ns + "BaseURL", StreamUrl(id, (int)f["itag"])),
                        new XElement(ns + "SegmentList",
                            new XElement(ns + "Initialization", new XAttribute("sourceURL", "sq/0")),
                            new XElement(ns + "SegmentURL", new XAttribute("media", "sq/1")),
                            new XElement(ns + "SegmentURL", new XAttribute("media", "sq/2")))))));
            return new XDocument(new XElement(ns + "MPD", new XAttribute("type", "static"), new XElement(ns + "Period", sets))).ToString();
        }

        /// <summary>
        /// Sends the stream's generated bytes only when its n is the decoded one and, for a
        /// ciphered stream, its sig is the deciphered signature.
        /// </summary>
        private void Stream(HttpListenerRequest request, HttpListenerResponse response)
        {
            var id = request.QueryString["id"];
            var video = Find(id);
            int.TryParse(request.QueryString["itag"], out var itag);
            var format = video?["formats"].Concat(video["adaptiveFormats"]).FirstOrDefault(f => (int)f["itag"] == itag);
            var unlocked = format != null
                && request.QueryString["n"] == DecodeN(Scrambled(id, itag, "n"))
                && (format["ciphered"] == null || request.QueryString["sig"] == DecipherSignature(Scrambled(id, itag, "s")));
            if (!unlocked)
            {
                Send(response, 403, "text/plain", "Forbidden");
                return;
            }

            Send(response, 200, "video/mp4", Enumerable.Range(0, (int)format["contentLength"]).Select(i => (byte)(i * 31 + itag)).ToArray());
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, string text) =>
            Send(response, status, contentType, Encoding.UTF8.GetBytes(text));

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
