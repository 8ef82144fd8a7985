/*
 * Declares two decimal getters: the price with and without the discount.
 */
namespace Monetization.Payments.PriceProvidersInterfaces
{
    public interface ISingleDiscountPriceProvider
    {
        decimal GetPriceWithDiscount();
        decimal GetPriceWithoutDiscount();
    }
}
