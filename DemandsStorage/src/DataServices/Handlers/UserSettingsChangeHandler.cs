/*
 * Keeps one settings row per employee, keyed by employee id, holding the whole settings DTO as
 * JSON.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices.Handlers
{
    public class UserSettingsChangeHandler: EntityChangeHandler<Model.UserSettingsRecord, UserSettingsDataDTO>
    {
        protected override UserSettingsRecord Preload(UserSettingsDataDTO dataDTO, DemandsContext context)
        {
            // Find checks entities already tracked by the context before querying, and returns
            // null when no row has this employee id.
            return context.UserSettings.Find(dataDTO.EmployeeId);
        }

        protected override void Update(UserSettingsDataDTO dataDTO, DemandsContext context)
        {
            var record = Preload(dataDTO, context);
            if (record == null)
            {
                record = new UserSettingsRecord { EmployeeId = dataDTO.EmployeeId };
                context.UserSettings.Add(record);
            }

            // The serializer comes from the service locator on each call, and the entire DTO,
            // employee id included, overwrites ValueJson.
            record.ValueJson = Service<IJsonSerializer>.GetInstance().Serialize(dataDTO);
        }
	}
}
