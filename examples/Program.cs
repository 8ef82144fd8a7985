using System;
using System.Linq;

using SplitTesting.Tests;

namespace Example
{
    /// <summary>
    /// Shows the split test and the offer toggles as the program joins them.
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
        }
    }
}
