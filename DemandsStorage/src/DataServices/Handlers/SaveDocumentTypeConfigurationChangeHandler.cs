/*
 * Upserts a document type configuration by id. An existing row gets the new JSON value and a
 * current SystemTime stamp, and a missing one is created with both. The row is written immediately
 * through SaveChangesAsync rather than left staged in the context.
 */
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices.Handlers
{
    public class SaveDocumentTypeConfigurationChangeHandler : GenericChangeHandler<SaveDocumentTypeConfigurationChange>
    {
        protected override async Task HandleAsync(SaveDocumentTypeConfigurationChange change, DemandsContext context)
        {
            var config = change.Configuration;
            // The lookup is tracked, and the explicit Update call below marks every column of the
            // row as modified.
            var record = await context.DocumentTypeConfigurations.SingleOrDefaultAsync(x => x.Id == config.Id);
            if (record == null)
            {
                record = new DocumentTypeConfigurationRecord {
                    Id = config.Id,
                    ValueJson = config.ValueJson,
                    UpdateTime = SystemTime.Now,
                };
                await context.AddAsync(record);
            }
            else
            {
                record.ValueJson = config.ValueJson;
                record.UpdateTime = SystemTime.Now;
                context.Update(record);
            }

            await context.SaveChangesAsync();
        }
    }
}
