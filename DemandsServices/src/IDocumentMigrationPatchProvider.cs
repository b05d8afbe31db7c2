using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Services;

public interface IDocumentMigrationPatchProvider
{
    string DateFormat { get; }

    /// <summary>
    /// Prepatches see only the raw DTO. Patches also get the document and transaction, and run
    /// asynchronously.
    /// </summary>
    void ApplyPrepatches(DocumentDataDTO dataDTO);

    Task ApplyPatches(Document document, DocumentDataDTO dataDTO, DocumentTransaction documentTransaction);

    /// <summary>
    /// Возвращает актуальные версии макета с учетом переопределений минимальных дат действия макетов.
    /// </summary>
    /// <param name="documentTypeId"> Id типа документа</param>
    /// <returns>Возвращает словарь, состоящий из id актуального макета и соответствующей ему минимальной даты его действия.</returns>
    Dictionary<Guid, DateOnly> GetLatestVersions(Guid documentTypeId);
}
