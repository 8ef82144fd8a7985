/*
 * Declares a decimal discount price getter and an integer discount getter.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface IDiscountPriceProvider
    {
        decimal GetDiscountPrice();
        int GetDiscount();
    }
}
