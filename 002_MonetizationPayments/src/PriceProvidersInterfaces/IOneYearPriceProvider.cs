/*
 * Declares one contract: return the one-year price as a decimal.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface IOneYearPriceProvider
    {
        decimal GetOneYearPrice();
    }
}
