/*
 * Declares one contract: build a PaymentExperiment from product, button, amount, country, referrer
 * and experiment-value inputs.
 */
namespace Monetization.Payments.PaymentExperiment
{
    public interface IExperimentProvider
    {
        Monetization.Payments.PaymentExperiment.PaymentExperiment ProvideExperiment(
            string productName, string paymentButton, decimal paymentAmount, string country, string referrer,
            string experimentValue);
    }
}
