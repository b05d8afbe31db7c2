/*
 * Declares the ScratchList-to-API-DTO converter using only the base mapping, with OnlyConvertToDTO
 * turned on.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Documents;

public class ScratchListApiDTOConverter : AutomapperApiDTOConverter<ScratchList, ScratchListApiDTO>
{
	protected override bool OnlyConvertToDTO => true;
}
