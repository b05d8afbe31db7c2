/*
 * Deletes a stored declension correction for administrators. The correction is looked up in the
 * declension cache, deleted through ChangeStorage with snapshot isolation, dropped from the cache,
 * and returned as a view DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Declensions
{
    public class RemoveDeclensionCorrectionCommandViewHandler : CommandHandler<RemoveDeclensionCorrectionCommandViewDTO>
    {
        private DeclensionCache declensionCache;
        private IUserService userService;

        public RemoveDeclensionCorrectionCommandViewHandler(DeclensionCache declensionCache, IUserService userService)
        {
            this.declensionCache = declensionCache;
            this.userService = userService;
        }

        public override bool CanExecute(Profile profile)
        {
            // Only users holding the Admin role pass, and the profile argument is not consulted.
            return userService.Roles.Contains("Admin");
        }

        public override async System.Threading.Tasks.Task<object> ExecuteAsync(RemoveDeclensionCorrectionCommandViewDTO request, System.Threading.CancellationToken ct)
        {
            var dataDto = declensionCache.GetCachedCorrection(request.DeclensionCorrectionId);

            // An id not found in the cache returns null without touching storage.
            if (dataDto == null)
                return null;
            ChangeStorage.Delete(dataDto);
            await ChangeStorage.SaveChanges(SaveIsolationLevel.Snapshot);
            // The cache is updated only after SaveChanges completes, so a failed save leaves the
            // cached entry in place.
            declensionCache.OnRemoveCorrection(dataDto);
            return dataDto.FromDataDTO().ToViewDTO();
        }
    }
}
