/*
 * Extends ISignatureDecipher with read access to the n-signature deciphering JavaScript as text.
 */
using YoutubeContentLinksExtractor.Decipher;

namespace YoutubeContentLinksExtractor.NDecipher
{
    public interface INSignatureDecipher : ISignatureDecipher
    {
        string NDecipherJsCode { get; }
    }
}
