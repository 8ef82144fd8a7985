/*
 * Turns DASH manifest XML text into a DashManifest by loading the document, checking that the root
 * is an MPD element with at least one child, and deserializing the root's inner XML as a Period.
 * Blank input, another root element or a failed deserialization give null, while malformed XML
 * throws from LoadXml.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using YoutubeContentLinksExtractor.Models;

namespace YoutubeContentLinksExtractor
{
    internal class DashManifestParser
    {
        public DashManifest Parse(string manifestContent)
        {
            if (string.IsNullOrWhiteSpace(manifestContent))
            {
                return null;
            }

            var doc = new XmlDocument();
            // With no resolver set, external resources the document refers to are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(manifestContent);

            if (doc.DocumentElement != null
                && doc.DocumentElement.Name == "MPD"
                && doc.DocumentElement.FirstChild != null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Period));
                
                using (TextReader reader = new StringReader(doc.DocumentElement.InnerXml))
                using (XmlTextReader xmlReader = new XmlTextReader(reader))
                {
                    // Namespace handling is off so xmlns declarations are read as plain attributes
                    // and elements are matched by their plain names.
                    xmlReader.Namespaces = false;
                    xmlReader.XmlResolver = null;
                    try
                    {
                        return new DashManifest(serializer.Deserialize(xmlReader) as Period);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }

            return null;
        }
    }
}
