/*
 * Adds no mapping rules of its own and only sets OnlyConvertToDTO to true for document type
 * configuration records.
 */
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentTypeConfigurationRecordConfiguration : AutomapperRecordConfiguration<DocumentTypeConfigurationRecord, DocumentTypeConfigurationDataDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
