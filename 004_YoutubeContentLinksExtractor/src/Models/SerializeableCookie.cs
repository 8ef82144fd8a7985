/*
 * Holds a cookie in public fields so it can be serialized, and turns it back into a System.Net
 * Cookie built from name, value, path and domain. Convert builds a new CookieCollection from a
 * list, one cookie per entry in list order.
 */
using System.Collections.Generic;
using System.Net;

namespace YoutubeContentLinksExtractor.Models
{
    [System.Serializable]
    public class SerializeableCookie
    {
        public string Domain;
        public string Name;
        public string Value;
        public string Path;

        public static Cookie CreateCookie(SerializeableCookie c)
        {
            return new Cookie(c.Name, c.Value, c.Path, c.Domain);
        }

        public static CookieCollection Convert(List<SerializeableCookie> cookieList)
        {
            var collection = new CookieCollection();
            // A null list throws NullReferenceException; an empty list yields an empty collection.
            foreach (var cookie in cookieList)
            {
                collection.Add(CreateCookie(cookie));
            }

            return collection;
        }
    }
}
