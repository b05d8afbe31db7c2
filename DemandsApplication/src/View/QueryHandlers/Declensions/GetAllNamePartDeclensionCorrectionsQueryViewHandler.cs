/*
 * Returns every stored declension correction for the name-part text types as one flat list of view
 * DTOs. CanExecute lets the query run only when the current user has the "Admin" role. Execute
 * concatenates the records for each type, each fetched through GetAllCacheRecords.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils.Declensions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.Declensions
{
    public class GetAllNamePartDeclensionCorrectionsQueryViewHandler : QueryHandler<GetAllNamePartDeclensionCorrectionsQueryViewDTO>
    {
        private IDeclensionService _declensionService;
        private IUserService _userService;

        public GetAllNamePartDeclensionCorrectionsQueryViewHandler(IDeclensionService declensionService,
            IUserService userService)
        {
            _declensionService = declensionService;
            _userService = userService;
        }

        /// <summary>
        /// The profile argument is not used; the check reads the roles of the user held by
        /// IUserService.
        /// </summary>
        public override bool CanExecute(Profile profile)
        {
            return _userService.Roles.Contains("Admin");
        }

        protected override object Execute(GetAllNamePartDeclensionCorrectionsQueryViewDTO request)
        {
            // The list order follows the calls: surnames, then names, patronymics, short names,
            // job titles and departments. Phrase records are left out and come from
            // GetAllPhraseDeclensionCorrectionsQueryViewHandler.
            var result = GetAllCacheRecords(TextType.Surname).ToList();
            result.AddRange(GetAllCacheRecords(TextType.Name));
            result.AddRange(GetAllCacheRecords(TextType.Patronymic));
            result.AddRange(GetAllCacheRecords(TextType.ShortName));
            result.AddRange(GetAllCacheRecords(TextType.JobTitle));
            result.AddRange(GetAllCacheRecords(TextType.Department));
            return result;
        }

        /// <summary>
        /// The conversion is deferred and runs only when ToList or AddRange enumerates the
        /// sequence.
        /// </summary>
        private IEnumerable<DeclensionCorrectionViewDTO> GetAllCacheRecords(TextType textType)
        {
            return _declensionService.GetAllCacheRecords(textType).Select(x=> x.ToViewDTO());
        }
    }
}
