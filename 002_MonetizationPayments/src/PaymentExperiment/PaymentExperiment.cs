namespace Monetization.Payments.PaymentExperiment
{
    /// <summary>
    /// The payment experiment chosen for one checkout request.
    /// </summary>
    public class PaymentExperiment
    {
    }
}
