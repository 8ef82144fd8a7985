/*
 * Fetches a URL's body as text through requests built by a shared HttpState, and offers static
 * string decoders. A request gets either caller-supplied headers or a default browser-like set,
 * plus an optional Authorization header. The response stream is then unwrapped from gzip or
 * deflate and read with the charset named in Content-Type. Because HttpState hands back error
 * responses instead of throwing on protocol errors, an error status yields the error page's body.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

using System.Text.RegularExpressions;

using YoutubeContentLinksExtractor.Interfaces;

namespace YoutubeContentLinksExtractor.Tools
{
    public static class HexOperations
    {
        /// <summary>
        /// On success str receives the percent-decoded text, a literal '+' read as a space and an
        /// encoded one kept; on failure it is left unchanged. Null input returns false.
        /// </summary>
        public static bool fromUTF8toString(string hexCode, ref string str)
        {
            if (hexCode == null)
                return false;
            try
            {
                str = System.Uri.UnescapeDataString(hexCode.Replace('+', ' '));
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static string FromFacebookString(string str)
        {
            return System.Uri.UnescapeDataString(System.Uri.UnescapeDataString(str.Replace("\\u00", "%")));
        }

        public static string JSONDecode(string str)
        {
            return Regex.Replace(str, @"\\[Uu]([0-9A-Fa-f]{4})",
                m => char.ToString((char)ushort.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.AllowHexSpecifier)))
              .Replace("\\/", "/");
        }
    }

    public class HttpOperations : IHttpOperations
    {
        private readonly HttpState _httpState;

        public HttpOperations(HttpState httpState)
        {
            _httpState = httpState;
        }

        /// <summary>
        /// The request gets a fresh cookie container filled from collection; afterwards collection
        /// is replaced by the cookies that container holds for url, which include any set by the
        /// response.
        /// </summary>
        public string RequestSourceWithCookies(string url, ref CookieCollection collection, WebHeaderCollection headers = null, string authKey = null)
        {
            HttpWebRequest req = _httpState.CreateRequest(url, collection);
            
            string retval = GetHtmlDocument(headers, authKey, req);
            
            collection = req.CookieContainer.GetCookies(new Uri(url));

            return retval;
        }

        public string RequestSource(string url, WebHeaderCollection headers = null, string authKey = null, bool withCookies = true)
        {
            HttpWebRequest req = _httpState.CreateRequest(url, withCookies);
            return GetHtmlDocument(headers, authKey, req);
        }

        private string GetHtmlDocument(WebHeaderCollection headers, string authKey, HttpWebRequest req)
        {
            // Supplied headers replace the defaults entirely, so a caller passing headers must add
            // its own User-Agent and Accept-Encoding if it wants them.
            if (headers != null)
            {
                SetHeadersToWebRequest(req, headers);
            }
            else
            {
                req.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64) Chrome/65.0.3325.181 DravotoVideoDownloader";
                req.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                // Advertising gzip and deflate is matched by GetRespStream, which decompresses the
                // body by hand.
                req.Headers[HttpRequestHeader.AcceptEncoding] = "gzip, deflate";
            }

            if (string.IsNullOrEmpty(authKey) == false)
            {
                req.Headers.Add(HttpRequestHeader.Authorization, authKey);
            }

            using (HttpWebResponse resp = _httpState.GetResponse(req))
            {
                Encoding encoding = GetEncoding(resp);
                using (StreamReader reader = new StreamReader(GetRespStream(resp), encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Stream GetRespStream(HttpWebResponse resp)
        {
            Stream respStream = resp.GetResponseStream();
            // The check is a lowercase substring test, so "GZIP" or "x-gzip" also select gzip; any
            // other value returns the raw stream.
            if (resp.ContentEncoding.ToLower().Contains("gzip"))
                respStream = new GZipStream(respStream, CompressionMode.Decompress);
            else if (resp.ContentEncoding.ToLower().Contains("deflate"))
                respStream = new DeflateStream(respStream, CompressionMode.Decompress);
            return respStream;
        }

        private static Encoding GetEncoding(HttpWebResponse resp)
        {
            var encoding = Encoding.UTF8;
            // Example: "text/html; charset=ISO-8859-1" gives ISO-8859-1. Without a charset UTF-8
            // is used, and an unknown name makes Encoding.GetEncoding throw.
            var match = Regex.Match(resp.ContentType, @"charset=([a-zA-Z0-9-]+)", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                encoding = Encoding.GetEncoding(match.Groups[1].ToString());
            }
            return encoding;
        }

        /// <summary>
        /// Headers that have typed properties on HttpWebRequest must be set through them, because
        /// the request's header collection rejects them; all others go through the indexer.
        /// Content-Length and the date headers are parsed and throw on bad text.
        /// </summary>
        private static void SetHeadersToWebRequest(HttpWebRequest request, WebHeaderCollection collection)
        {
            foreach (string header in collection)
            {
                switch (header)
                {
                    case "Accept": request.Accept = collection[header]; break;
                    case "Connection": request.Connection = collection[header]; break;
                    case "Content-Length": request.ContentLength = long.Parse(collection[header]); break;
                    case "Content-Type": request.ContentType = collection[header]; break;
                    case "Date": request.Date = DateTime.Parse(collection[header]); break;
                    case "Expect": request.Expect = collection[header]; break;
                    case "Host": request.Host = collection[header]; break;
                    case "If-Modified-Since": request.IfModifiedSince = DateTime.Parse(collection[header]); break;
                    case "Referer": request.Referer = collection[header]; break;
                    case "Transfer-Encoding": request.TransferEncoding = collection[header]; break;
                    case "User-Agent": request.UserAgent = collection[header]; break;
                    default: request.Headers[header] = collection[header]; break;
                }
            }
        }
    }
}
