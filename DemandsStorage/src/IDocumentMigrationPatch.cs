/*
 * Describes a dated migration patch for one document type: an optional prepatch edits the data DTO
 * and an async apply updates the document, each with its own check.
 */
using System;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Storage;

public interface IDocumentMigrationPatch
{
    DateOnly PatchDate { get; }
    bool IsPrepatchRequired { get; }
    Type Type { get; }
    Guid TypeId { get; }
    Task ApplyAsync(Document document, DocumentDataDTO dto);
    bool CanApply(Document document, DocumentDataDTO dto);
    void ApplyPrepatch(DocumentDataDTO dataDTO);
    bool CanApplyPrepatch(DocumentDataDTO dataDTO);
}
