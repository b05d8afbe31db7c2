/*
 * Saves a declension correction keyed by its nominative form. Another record with the same
 * nominative is removed first, then the DTO is mapped with the context.
 */
using System.Linq;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class SaveDeclensionCorrectionChangeHandler : GenericChangeHandler<SaveDeclensionCorrectionChange>
{
	protected override void Handle(SaveDeclensionCorrectionChange change, DemandsContext context)
	{
		DeclensionCorrectionDataDTO dto = change.DeclensionCorrection;
		DeclensionCorrectionRecord existing =
			context.DeclensionCorrections.FirstOrDefault(x => x.Nominative == dto.Nominative);
		// A match with the same Id is kept for updating. For example, stored A with "x" and
		// incoming B with "x" removes A.
		if (existing != null && existing.Id != dto.Id)
		{
			context.DeclensionCorrections.Remove(existing);
		}

		Mapper.Map<DeclensionCorrectionRecord>(dto, options => options.Items["Context"] = context);
	}
}
