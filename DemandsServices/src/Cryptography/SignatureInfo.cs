using JetBrains.Annotations;
using System.Collections.Generic;

namespace Demands.Services.Cryptography;

/// <summary>
/// Информация о подписи
/// </summary>
public class SignatureInfo
{
    /// <summary>
    /// Подпись валидна
    /// </summary>
    public bool IsValid { get; init; }

    /// <summary>
    /// Информация о сертификатах
    /// </summary>
    public IReadOnlyList<CertificateInfo> SignersCertificates { get; init; } = [];
}
