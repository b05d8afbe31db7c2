/*
 * Builds a proposed declension correction for any text without reading or writing the correction
 * cache. Execute asks the declension service for each grammatical case of the given text type and
 * puts the results into a new view DTO, with the input text as the nominative form. CanExecute
 * admits only users with the "Admin" role.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils.Declensions;
using System;

namespace Demands.Application.View.QueryHandlers.Declensions
{
    public class GetDeclensionProposalQueryViewHandler : QueryHandler<GetDeclensionProposalQueryViewDTO>
    {
        private IDeclensionService _declensionService;
        private IUserService _userService;

        public GetDeclensionProposalQueryViewHandler(IDeclensionService declensionService,
            IUserService userService)
        {
            _declensionService = declensionService;
            _userService = userService;
        }

        protected override object Execute(GetDeclensionProposalQueryViewDTO request)
        {
            var type = request.TextType;
            var text = request.Text;
            // Every call generates a new random Guid, so two proposals for the same text and type
            // get different ids. The service is called once per case, five times in all.
            return new DeclensionCorrectionViewDTO()
            {
                Id = Guid.NewGuid(),

                TextType = type,
                Nominative = text,

                Genitive = _declensionService.Text(type, text, Core.DeclensionCase.genitive),
                Dative = _declensionService.Text(type, text, Core.DeclensionCase.dative),
                Accusative = _declensionService.Text(type, text, Core.DeclensionCase.accusative),
                Instrumental = _declensionService.Text(type, text, Core.DeclensionCase.instrumental),
                Prepositional = _declensionService.Text(type, text, Core.DeclensionCase.prepositional),
            };
        }

        public override bool CanExecute(Profile profile)
        {
            return _userService.Roles.Contains("Admin");
        }
    }
}
