/*
 * Registers the default two-way record and DTO maps for declension corrections, unchanged.
 */
namespace Demands.Core.Converters.Records;

internal sealed class DeclensionCorrectionRecordConfiguration : AutomapperRecordConfiguration<Demands.Storage.Model.DeclensionCorrectionRecord, Demands.Core.Data.DTO.DeclensionCorrectionDataDTO>
{
}
