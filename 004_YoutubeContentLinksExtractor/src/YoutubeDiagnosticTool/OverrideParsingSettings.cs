/*
 * Process-wide mutable switches: custom API client use is off by default and the client type list
 * starts null.
 */
using System.Collections.Generic;

using YoutubeContentLinksExtractor.Services;

namespace YoutubeDiagnosticTool
{
    public static class OverrideParsingSettings
    {
        public static bool AllowUseCustomApiClient {get;set;} = false;
        public static List<YoutubeVideoExtractor.YoutubeClientType> YoutubeApiClientTypes {get;set;}
    }
}
