namespace Demands.Services.Cryptography;

/// <summary>
/// Параметры проверки подписи
/// </summary>
public class VerifySignatureOptions
{
    /// <summary>
    /// Проверять всю цепочку доверия сертификата подписанта
    /// </summary>
    public bool CheckFullChain { get; set; }
}
