/*
 * Declares trial initial price, price, length, unit and crossed-out price. That last signature
 * matches ICrossedOutTrialPricesProvider's.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface ITrialPricesProvider
    {
        decimal GetInitialTrialPeriodPrice();
        decimal GetTrialPeriodPrice();
        int GetTrialPeriodLength();
        string GetTrialPeriodUnit();
        decimal GetCrossedOutTrialPeriodPrice();
    }
}
