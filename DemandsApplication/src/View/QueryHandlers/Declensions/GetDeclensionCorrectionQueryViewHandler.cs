/*
 * Fetches one declension correction by id for users with the "Admin" role. Execute reads the entry
 * from DeclensionCache, converts it out of its data DTO form and then maps it to a view DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils.Declensions;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.Declensions
{
    public class GetDeclensionCorrectionQueryViewHandler : QueryHandler<GetDeclensionCorrectionQueryViewDTO>
    {
        private DeclensionCache _declensionCache;
        private IUserService _userService;

        public GetDeclensionCorrectionQueryViewHandler(DeclensionCache declensionCache,
            IUserService userService)
        {
            _declensionCache = declensionCache;
            _userService = userService;
        }

        public override bool CanExecute(Profile profile)
        {
            return _userService.Roles.Contains("Admin");
        }

        protected override object Execute(GetDeclensionCorrectionQueryViewDTO request)
        {
            // The cached value is in data DTO form, so FromDataDTO has to run before ToViewDTO can
            // map it.
            var result = _declensionCache
                .GetCachedCorrection(request.DeclensionCorrectionId)
                .FromDataDTO()
                .ToViewDTO();
            return result;
        }
    }
}
