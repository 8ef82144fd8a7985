/*
 * Sorts a flat list of "prefix:value" strings into named settings. Each string is checked against
 * the known prefixes in a fixed order, ignoring case, and the first match strips its prefix and
 * stores the rest. List-type prefixes collect every occurrence, while single-value ones keep the
 * last one seen. Strings with no known prefix are dropped.
 */
using System;
using System.Collections.Generic;

namespace YoutubeContentLinksExtractor
{
    public class Patterns
    {
        public IList<string> Decipher { get; } = new List<string>();
        public IList<string> DecipherGlobalVar { get; } = new List<string>();
        public IList<string> Assets { get; } = new List<string>();
        public IList<string> Timestamp { get; } = new List<string>();
        public string NCipherArguments { get; }

        public string NCipherBody { get; }

        public string NCipherNameFunc { get; }

        public string BaseJs { get; }

        /// <summary>
        /// Returns the text after prefix, an empty string when str is exactly the prefix, and null
        /// when str does not start with it; callers treat only null as "no match".
        /// </summary>
        private string RemainderAfterPrefix(string str, string prefix)
        {
            return str.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)
                ? str.Substring(prefix.Length, str.Length - prefix.Length)
                : null;
        }

        /// <summary>
        /// Example: ("assets:abc", "assets:", Assets) adds "abc" and returns true, so the
        /// constructor skips the remaining prefix checks for that string.
        /// </summary>
        private bool MoveToCollectionIfPrefixed(string pattern, string prefix, IList<string> targetCollection)
        {
            var remainder = RemainderAfterPrefix(pattern, prefix);
            if (remainder == null)
            {
                return false;
            }
            targetCollection.Add(remainder);
            return true;
        }
        
        public Patterns(IEnumerable<string> prefixedPatterns)
        {
            foreach (var pattern in prefixedPatterns)
            {
                if(MoveToCollectionIfPrefixed(pattern, "decipher:", Decipher))
                    continue;
                
                if(MoveToCollectionIfPrefixed(pattern, "decipherGlobalVar:", DecipherGlobalVar))
                    continue;
                
                if(MoveToCollectionIfPrefixed(pattern, "assets:", Assets))
                    continue;
                
                if(MoveToCollectionIfPrefixed(pattern, "timestamp:", Timestamp))
                    continue;
                
                // A later string with the same prefix overwrites the value set here, and the same
                // holds for the three checks below.
                var remainder = RemainderAfterPrefix(pattern, "nCipherArguments:");
                if (remainder != null)
                {
                    NCipherArguments = remainder;
                    continue;
                }

                remainder = RemainderAfterPrefix(pattern, "nCipherBody:");
                if (remainder != null)
                {
                    NCipherBody = remainder;
                    continue;
                }

                remainder = RemainderAfterPrefix(pattern, "nCipherNameFunc:");
                if (remainder != null)
                {
                    NCipherNameFunc = remainder;
                    continue;
                }

                remainder = RemainderAfterPrefix(pattern, "baseJs:");
                if (remainder != null)
                {
                    BaseJs = remainder;
                }
            }
        }
    }
}
