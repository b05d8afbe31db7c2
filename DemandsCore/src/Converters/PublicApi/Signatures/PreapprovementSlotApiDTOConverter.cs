/*
 * Maps preapprovement slots to API objects by matching members. Incoming slots or Guids are looked
 * up in the document that the caller must put in the mapping items under the "Document" key.
 */
using AutoMapper;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;
using System;
using System.Linq;

namespace Demands.Core.Converters.PublicApi.Signatures
{
	public class PreapprovementSlotApiDTOConverter : AutomapperApiDTOConverter<PreapprovementSlot, PreapprovementSlotApiDTO>
	{
		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<PreapprovementSlot, PreapprovementSlotApiDTO>();
			config.CreateMap<PreapprovementSlotApiDTO, PreapprovementSlot>().ConvertUsing((dto, x, c) =>
																		{
																			var	document = (Model.Documents.Document)c.Items["Document"];
																			return Get(document, dto.Id);
																		});
			config.CreateMap<Guid, PreapprovementSlot>().ConvertUsing((dto, x, c) => {
				var document = (Model.Documents.Document)c.Items["Document"];
				return Get(document, dto);
			});
		}
		private PreapprovementSlot Get(Model.Documents.Document document, Guid id)
		{
			// Searches the preapprovement slots of every approvement in the document. No match
			// gives null, and two slots sharing the Id throw.
			return document.Approvement.SelectMany(x => x.Preapprovement).SingleOrDefault(x => x.Id == id);
		}
	}
}
