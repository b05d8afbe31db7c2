/*
 * Maps declension corrections to and from data DTOs using only the base converter's configuration.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Converters;
using Demands.Core.Data.DTO;

namespace Demands.Core.Converters.Data;

public sealed class DeclensionCorrectionDataDTOConverter : AutomapperDataDTOConverter<Model.DeclensionCorrection, DeclensionCorrectionDataDTO>
{

}
