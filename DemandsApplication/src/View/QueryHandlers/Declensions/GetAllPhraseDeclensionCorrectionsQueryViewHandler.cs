/*
 * Returns every cached declension correction of the phrase text type as a list of view DTOs. It
 * works like the name-part handler but covers this single type, and CanExecute admits only users
 * with the "Admin" role.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils.Declensions;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.Declensions
{
    public class GetAllPhraseDeclensionCorrectionsQueryViewHandler : QueryHandler<GetAllPhraseDeclensionCorrectionsQueryViewDTO>
    {
        private IDeclensionService _declensionService;
        private IUserService _userService;

        public GetAllPhraseDeclensionCorrectionsQueryViewHandler(IDeclensionService declensionService,
            IUserService userService)
        {
            _declensionService = declensionService;
            _userService = userService;
        }

        public override bool CanExecute(Profile profile)
        {
            return _userService.Roles.Contains("Admin");
        }

        protected override object Execute(GetAllPhraseDeclensionCorrectionsQueryViewDTO request)
        {
            // ToList materialises the records, so the caller gets a concrete list rather than a
            // deferred query.
            return _declensionService.GetAllCacheRecords(TextType.Phrase).Select(x => x.ToViewDTO()).ToList();
        }
    }
}
