/*
 * Creates a declension correction from an administrator's view DTO through
 * DeclensionCorrectionService and returns the created correction as a view DTO.
 */
using System;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Declensions
{
    public class SaveDeclensionCorrectionCommandViewHandler : CommandHandler<SaveDeclensionCorrectionCommandViewDTO>
    {
        private DeclensionCorrectionService correctionService;
        private IUserService userService;

        public SaveDeclensionCorrectionCommandViewHandler(DeclensionCorrectionService correctionService, IUserService userService)
        {
            this.correctionService = correctionService;
            this.userService = userService;
        }

        public override bool CanExecute(Profile profile)
        {
            // Access rests only on the Admin role, and the profile argument is ignored.
            return userService.Roles.Contains("Admin");
        }

        public override async System.Threading.Tasks.Task<object> ExecuteAsync(SaveDeclensionCorrectionCommandViewDTO request, System.Threading.CancellationToken ct)
        {
            var dt = request.DeclensionCorrection;
            // An empty id gets a fresh one before conversion, while a non-empty id is kept as
            // sent. The id is written into the request's own DTO, so that object carries the
            // generated id afterwards.
            if (dt.Id == Guid.Empty)
            {
                dt.Id = Guid.NewGuid();
            }
            var declensionCorrection = dt.FromViewDTO();
            DeclensionCorrection createdCorrection = await correctionService.Create(declensionCorrection);
            return createdCorrection.ToViewDTO();
        }
    }
}
