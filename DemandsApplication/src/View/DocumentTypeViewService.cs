using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Services;
using Demands.Services.Types;

namespace Demands.Application.View
{
    /// <summary>The document types offered to the web client.</summary>
    public class DocumentTypeViewService
    {
        private readonly IDocumentTypeProvider _documentTypeProvider;

        public DocumentTypeViewService(IDocumentTypeProvider documentTypeProvider)
        {
            _documentTypeProvider = documentTypeProvider;
        }

        private static IUserService UserService => Service<IUserService>.GetInstance();

        /// <summary>
        /// The types the user may create documents of, each with the user's profiles allowed to
        /// create it, by name.
        /// </summary>
        public List<CreateBlankViewDTO> GetForCreate()
        {
            var profiles = UserService.User.AggregatedProfile.Profiles;
            return _documentTypeProvider.GetAllTypes()
                .Select(type => (type, profileIds: profiles.Where(type.CanCreateDocument).Select(p => p.Id).ToList()))
                .Where(x => x.profileIds.Any())
                .OrderBy(x => x.type.Name)
                .Select(x => new CreateBlankViewDTO { DocumentType = x.type.ToViewDTO(), ProfileIds = x.profileIds })
                .ToList();
        }
    }
}
