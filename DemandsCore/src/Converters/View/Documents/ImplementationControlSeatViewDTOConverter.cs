/*
 * Resolves implementation-control seats by id from a Document that the caller must put in the
 * mapping context's Items under the key "Document". Both the bare Guid map and the from-DTO map
 * look up an existing seat instead of building a new one.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Documents;

public class ImplementationControlSeatViewDTOConverter : AutomapperViewDTOConverter<ImplementationControlSeat, ImplementationControlSeatViewDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);
		config.CreateMap<Guid, ImplementationControlSeat>()
			.ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
	}

	protected override void ConfigureFromDTO(IMappingExpression<ImplementationControlSeatViewDTO, ImplementationControlSeat> config)
	{
		base.ConfigureFromDTO(config);
		config.ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
	}

	private ImplementationControlSeat Get(Document document, Guid id)
	{
		// Returns null when no seat has the id, and throws when more than one does.
		return document.ImplementationControl.SingleOrDefault(x => x.Id == id);
	}
}
