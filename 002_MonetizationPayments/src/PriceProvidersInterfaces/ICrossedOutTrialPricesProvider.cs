/*
 * Declares one contract: return the crossed-out trial price as a decimal.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface ICrossedOutTrialPricesProvider
    {
        decimal GetCrossedOutTrialPeriodPrice();
    }
}
