namespace Monetization.Payments.PriceProvidersInterfaces
{
    /// <summary>
    /// Provider supposed to calculate the discount amount
    /// </summary>
    public interface IDiscountAmountProvider
    {
        /// <summary>
        /// Returns the discount as an amount of money, not a percentage.
        /// </summary>
        decimal GetDiscountAmount();
    }
}
