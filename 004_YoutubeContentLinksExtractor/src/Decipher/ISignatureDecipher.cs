using System.Collections.Generic;

namespace YoutubeContentLinksExtractor.Decipher
{
    /// <summary>
    /// Decodes the n-signatures of stream addresses.
    /// </summary>
    public interface ISignatureDecipher
    {
        bool CanUse { get; }

        /// <summary>
        /// Returns the decoded signatures in the order and count of the input.
        /// </summary>
        IList<string> Decode(IList<string> inputNSignatures);
    }
}
