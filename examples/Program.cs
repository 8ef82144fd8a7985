using System;
using System.IO;
using System.Linq;

using SplitTesting.Tests;
using YoutubeContentLinksExtractor;

namespace Example
{
    /// <summary>
    /// Shows the split test and the offer toggles as the program joins them and, given a video
    /// address, a patterns file and the n-signature decode address (with {0}), the video's links.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var splitTest = new FamilyOfferWS601SplitTest();
            Console.WriteLine($"Split test: {splitTest.Identifier}");
            Console.WriteLine($"Groups: {string.Join(", ", splitTest.TestGroups.Select(g => g.Name))}");
            splitTest.Init(FamilyOfferWS601SplitTest.Groups.FamilyPack);
            Console.WriteLine($"Current group: {splitTest.CurrentGroup.Name}");
            Console.WriteLine($"Improved offers enabled: {ImprovedOffers.IsEnabled}");

            if (args.Length >= 3)
            {
                var cookie = args.Length > 3 ? args[3] : null;
                Console.WriteLine(new UltimateYoutubeParserWrapper().ExtractJson(args[0], cookie, File.ReadAllLines(args[1]), args[2]));
            }
        }
    }
}
