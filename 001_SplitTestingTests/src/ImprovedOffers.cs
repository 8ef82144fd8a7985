/*
 * Combines two configuration toggles into one improved-offers flag, re-reading both on each
 * access.
 */
namespace SplitTesting.Tests
{
    /// <summary>
    /// Manages the state of the Improved Offers Features.
    /// </summary>
    public static class ImprovedOffers
    {
        private static bool SELVIROImprovedOffers { get { return Toggling.Configuration.IsEnabled<Toggling.HolidayOffersModeConfigToggle>(); } }
        private static bool FVCDImprovedOffers { get { return Toggling.Configuration.IsEnabled<Toggling.FoundlingBuildConfigToggle>(); } }

        /// <summary>
        /// Either toggle suffices; || skips the FVCD query when SELVIRO is already enabled.
        /// </summary>
        public static bool IsEnabled { get { return SELVIROImprovedOffers || FVCDImprovedOffers; } }
    }
}
