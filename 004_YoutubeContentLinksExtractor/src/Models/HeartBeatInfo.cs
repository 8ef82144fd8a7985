/*
 * Immutable carriers: HeartBeatInfo holds the URL, HTTP method, body text and interval of a
 * repeated request, and HttpInfo holds an optional proxy address and credentials. In both classes
 * the get-only properties are set only in the constructors.
 */
using System;
using System.Net.Http;

namespace YoutubeContentLinksExtractor.Models
{
    [Serializable]
    public class HeartBeatInfo
    {
        public HeartBeatInfo(Uri heartBeatUrl, HttpMethod httpRequestMethod, string heartBeatData, TimeSpan heartBeatInterval)
        {
            HeartBeatUrl = heartBeatUrl;
            HttpRequestMethod = httpRequestMethod;
            HeartBeatData = heartBeatData;
            HeartBeatInterval = heartBeatInterval;
        }

        /// <summary>
        /// Leaves every property null and the interval at TimeSpan.Zero; only reflection-based
        /// creation can reach it.
        /// </summary>
        private HeartBeatInfo() { }

        public Uri HeartBeatUrl { get; }
        public HttpMethod HttpRequestMethod { get; }
        public string HeartBeatData { get; }
        public TimeSpan HeartBeatInterval { get; }
    }

    public class HttpInfo
    {
        /// <summary>
        /// No proxy: all three properties stay null.
        /// </summary>
        public HttpInfo() { }
        public HttpInfo(string proxyUri, string proxyUserName, string proxyPassword) {
            ProxyUri = proxyUri;
            ProxyUserName = proxyUserName;
            ProxyPassword = proxyPassword;
        }
        public string ProxyUri { get; }
        public string ProxyUserName { get; }
        public string ProxyPassword { get; }
    }
}
