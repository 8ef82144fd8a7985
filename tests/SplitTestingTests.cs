/*
 * Checks two split-testing features: a family offer test whose group is fixed by Init, and an
 * ImprovedOffers flag read from the app configuration file. The flag test rewrites the running
 * process's config file, so it must restore it afterwards. The flag has to reread the file on each
 * access for the assertions to pass.
 */
using System;
using System.IO;
using System.Linq;

using SplitTesting.Tests;
using Xunit;

namespace Tests
{
    public class SplitTestingTests
    {
        [Fact]
        public void FamilyOfferKeepsTheAssignedGroupAndOffersOnlyItsTwoGroups()
        {
            var splitTest = new FamilyOfferWS601SplitTest();
            splitTest.Init(FamilyOfferWS601SplitTest.Groups.FamilyPack);

            // Same, not Equal: Init keeps the very group instance it was given.
            Assert.Same(FamilyOfferWS601SplitTest.Groups.FamilyPack, splitTest.CurrentGroup);
            Assert.Equal(new[] { "DefaultFVC", "FamilyPack" }, splitTest.TestGroups.Select(g => g.Name));
        }

        [Fact]
        public void ImprovedOffersFollowTheTogglesInTheConfigurationFileWhileRunning()
        {
            var configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var original = File.Exists(configFile) ? File.ReadAllText(configFile) : null;
            try
            {
                WriteToggles(configFile, "false", "false");
                Assert.False(ImprovedOffers.IsEnabled);
                WriteToggles(configFile, "true", "false");
                Assert.True(ImprovedOffers.IsEnabled);
                // Either toggle alone turns the flag on.
                WriteToggles(configFile, "false", "true");
                Assert.True(ImprovedOffers.IsEnabled);
            }
            finally
            {
                // When there was no file before, it is deleted so later tests see the same state.
                if (original == null) File.Delete(configFile); else File.WriteAllText(configFile, original);
            }
        }

        private static void WriteToggles(string configFile, string holidayOffers, string foundlingBuild)
        {
            // The whole file is replaced by a config holding just these two appSettings keys.
            File.WriteAllText(configFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + $"<add key=\"HolidayOffersModeConfigToggle\" value=\"{holidayOffers}\" />"
                + $"<add key=\"FoundlingBuildConfigToggle\" value=\"{foundlingBuild}\" />"
                + "</appSettings></configuration>");
        }
    }
}
