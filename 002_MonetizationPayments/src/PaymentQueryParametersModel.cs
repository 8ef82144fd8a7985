namespace Monetization.Payments
{
    /// <summary>
    /// The payment query details that an IUriProvider turns into the payment page's address.
    /// </summary>
    public class PaymentQueryParametersModel
    {
    }
}
