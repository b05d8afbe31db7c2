/*
 * Stores sections through the generic entity handler, with an update that turns into an insert
 * when no stored section matches.
 */
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.DTO.Changes;

namespace Demands.Storage.DataServices.Handlers
{
    public class SectionChangeHandler: EntityChangeHandler<Model.SectionRecord, SectionDataDTO>
    {
        protected override void Update(SectionDataDTO dataDTO, DemandsContext context)
        {
            var record = Preload(dataDTO, context);
            // Without an existing row, the DTO is mapped to a new record and added; otherwise the
            // base update runs.
            if (record == null)
            {
                record = Map(dataDTO, context);
                context.Sections.Add(record);
            }
            else
            {
                base.Update(dataDTO, context);
            }
        }
	}
}
