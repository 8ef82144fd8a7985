/*
 * Creates HttpWebRequests and fetches responses while keeping one cookie container per managed
 * thread, so requests made on the same thread share cookies across calls. A request can instead
 * get a fresh container or one seeded from a CookieCollection, and the configured proxy is applied
 * to requests. Loading the type turns on lenient header parsing through reflection, and each new
 * instance sets the process-wide connection limit.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Configuration;
using System.Reflection;

using YoutubeContentLinksExtractor.Interfaces;
using YoutubeContentLinksExtractor.Models;

namespace YoutubeContentLinksExtractor.Tools
{
    public class HttpState : IHttpGen
    {
        /// <summary>
        /// Keyed by ManagedThreadId; entries are created on first lookup and afterwards only
        /// replaced by ClearCookie.
        /// </summary>
        private readonly Dictionary<int, CookieContainer> _cookieContainer = new Dictionary<int, CookieContainer>();

        public HttpInfo HttpInfo { get; }
        
        public HttpState(HttpInfo info)
        {
            HttpInfo = info;
            // This setting is global to the process, not to this instance.
            ServicePointManager.DefaultConnectionLimit = 100;
        }
        
        static HttpState() => ToggleAllowUnsafeHeaderParsing(true);

        /// <summary>
        /// Reaches the framework's internal settings object and sets its unsafe header parsing
        /// field to enable. Returns false, leaving the setting untouched, if the assembly, type,
        /// Section value or field cannot be found.
        /// </summary>
        public static bool ToggleAllowUnsafeHeaderParsing(bool enable)
        {
            Assembly assembly = Assembly.GetAssembly(typeof(SettingsSection));

            if (assembly != null)
            {
                Type settingsSectionType = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");

                if (settingsSectionType != null)
                {
                    object instance = settingsSectionType.InvokeMember("Section",
                        BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });

                    if (instance != null)
                    {
                        FieldInfo useUnsafeHeaderParsing = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);

                        if (useUnsafeHeaderParsing != null)
                        {
                            useUnsafeHeaderParsing.SetValue(instance, enable);

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The lookup is done inside the lock. The lock is taken on the type, so it is shared with
        /// every HttpState instance.
        /// </summary>
        private CookieContainer GetCookieContainerPerThread()
        {
            int currentManagedThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

            lock (typeof(HttpState))
            {
                if (_cookieContainer.ContainsKey(currentManagedThreadId) == false)
                {
                    _cookieContainer.Add(currentManagedThreadId, new CookieContainer());
                }

                return _cookieContainer[currentManagedThreadId];
            }
        }

        public CookieContainer Cookie => GetCookieContainerPerThread();

        /// <summary>
        /// Only a thread that already has a container gets a new empty one; a thread with none gets
        /// its entry at its next lookup.
        /// </summary>
        public void ClearCookie()
        {
            int currentManagedThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

            lock (typeof(HttpState))
            {
                if (_cookieContainer.ContainsKey(currentManagedThreadId))
                {
                    _cookieContainer.Remove(currentManagedThreadId);
                    _cookieContainer.Add(currentManagedThreadId, new CookieContainer());
                }
            }
        }

        /// <summary>
        /// With useThreadStaticCookies false the request gets an empty container of its own, though
        /// GetResponse still copies response cookies into the thread's container.
        /// </summary>
        public HttpWebRequest CreateRequest(string url, bool useThreadStaticCookies = true)
        {
            HttpWebRequest result = (HttpWebRequest) WebRequest.Create(url);
            SetupRequest(result, useThreadStaticCookies ? GetCookieContainerPerThread() : new CookieContainer());

            InitProxy(result);
            return result;
        }
        
        private void InitProxy(HttpWebRequest request)
        {
            if (string.IsNullOrEmpty(HttpInfo.ProxyUri) == false)
            {
                request.Proxy = new WebProxy(HttpInfo.ProxyUri);
                if (string.IsNullOrEmpty(HttpInfo.ProxyUserName) == false)
                {
                    request.Proxy.Credentials = new NetworkCredential(HttpInfo.ProxyUserName, HttpInfo.ProxyPassword);
                }
            }
        }

        /// <summary>
        /// A protocol error such as a 404 returns the error response for the caller to read and
        /// dispose, and its cookies are not added to the thread's container. Other WebExceptions
        /// propagate.
        /// </summary>
        public HttpWebResponse GetResponse(HttpWebRequest req)
        {
            HttpWebResponse resp;
            try
            {
                resp = (HttpWebResponse)req.GetResponse();
                // Response cookies are merged into the calling thread's container whichever
                // container the request itself used.
                GetCookieContainerPerThread().Add(resp.Cookies);
            }
            catch (WebException e) when (e.Status == WebExceptionStatus.ProtocolError)
            {
                return e.Response as HttpWebResponse;
            }
            return resp;
        }

        public bool UseProxy => !string.IsNullOrEmpty(HttpInfo.ProxyUri);

        private void SetupRequest(HttpWebRequest request, CookieCollection cookieCollection)
        {
            request.CookieContainer = new CookieContainer();
            request.CookieContainer.Add(cookieCollection);
            InitProxy(request);
        }

        private void SetupRequest(HttpWebRequest request, CookieContainer cookieContainer)
        {
            request.CookieContainer = cookieContainer;
            InitProxy(request);
        }

        /// <summary>
        /// Unlike the other overload this copies the collection into a new container, so the
        /// thread's container is not attached to the request.
        /// </summary>
        public HttpWebRequest CreateRequest(string url, CookieCollection cookieCollection)
        {
            HttpWebRequest result = (HttpWebRequest) WebRequest.Create(url);
            SetupRequest(result, cookieCollection);
            return result;
        }
    }
}
