using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Services.EdocXml;

/// <summary>
/// Запрос на сбор XML-описания документа
/// </summary>
public sealed class EdocXmlExportRequest
{
    /// <summary>
    /// Документ
    /// </summary>
    public required Document Document { get; init; }
    
    /// <summary>
    /// Файл документа
    /// </summary>
    public required AttachmentFile DocumentFile { get; init; }
    
    /// <summary>
    /// Словарь файлов доказательств полномочий по полномочиям
    /// </summary>
    public required IReadOnlyDictionary<Procuration, AttachmentFile> ProofFileByProcuration { get; init; } = new Dictionary<Procuration, AttachmentFile>();

    /// <summary>
    /// Словарь файлов подписей по подписям
    /// </summary>
    public required IReadOnlyDictionary<DigitalSignature, AttachmentFile> SignatureFileBySignature { get; init; } = new Dictionary<DigitalSignature, AttachmentFile>();
}
