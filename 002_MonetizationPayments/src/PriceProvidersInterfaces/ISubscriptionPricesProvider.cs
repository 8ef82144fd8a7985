/*
 * Declares subscription prices for short and long periods. Each period has an initial price, a
 * recurring price, an integer length and a string unit. Unlimited and one-year prices are single
 * decimals.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface ISubscriptionPricesProvider
    {
        decimal GetInitialShortPeriodPrice();
        decimal GetShortPeriodPrice();
        int GetShortPeriodLength();
        string GetShortPeriodUnit();
        decimal GetInitialLongPeriodPrice();
        decimal GetLongPeriodPrice();
        int GetLongPeriodLength();
        string GetLongPeriodUnit();
        decimal GetUnlimitedPeriodPrice();
        decimal GetOneYearPrice();
    }
}
