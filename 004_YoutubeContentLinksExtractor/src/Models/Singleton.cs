/*
 * Keeps one lazily created instance per type argument, built with the parameterless constructor of
 * T on the first Instance read; the default Lazy mode lets only one thread create it.
 */
using System;

namespace YoutubeContentLinksExtractor.Models
{
    static class Singleton<T>
    {
        private static readonly Lazy<T> _instance = new Lazy<T>();

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
