/*
 * Maps a Guid to the matching ScratchList of a Document supplied through the mapping context, and
 * a ScratchList back to its Id.
 */
using System;
using System.Linq;

namespace Demands.Core.Converters;

using Demands.Core.Model;
using Demands.Core.Model.Documents;

public class ScratchListGuidConverter
	: IAutomapperConfiguration
{
	public void Configure(AutoMapper.MapperConfigurationExpression config)
	{
		// The caller must put the owning Document into the context Items under nameof(Document),
		// otherwise this lookup fails.
		config.CreateMap<Guid, ScratchList>().ConvertUsing((Guid dto, ScratchList x, AutoMapper.ResolutionContext c) => Get((Document)c.Items[nameof(Document)], dto));
		config.CreateMap<ScratchList, Guid>().ConvertUsing(x => x.Id);
	}

	/// <summary>
	/// Returns null when no scratch has the id, and throws if two share it.
	/// </summary>
	ScratchList? Get(Document document, Guid id) =>
		document.Scratches.SingleOrDefault(x => x.Id == id);
}
