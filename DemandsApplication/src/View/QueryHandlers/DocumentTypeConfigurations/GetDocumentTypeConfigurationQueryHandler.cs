/*
 * Builds the details view for one document type configuration, returning nothing but a prepared
 * save command. Execute loads the view by the query's Id, asks the view provider for a control
 * factory built from that view, then has the save command handler create a draft from the profile
 * id, view and factory. Access is decided by the same save handler, so the rights to open and to
 * save a configuration always match.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.DocumentTypeConfigurations;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;
using Demands.Core.Model.Profiles;
using System.Runtime.CompilerServices;
using HandlerViewDtoResult = Demands.Application.View.HandleableViewDtoResult<Demands.Application.View.DTO.DocumentDetails.DocumentTypeConfigurationDetailsViewDTO>;

namespace Demands.Application.View.QueryHandlers.DocumentTypeConfigurations
{
    public class GetDocumentTypeConfigurationQueryHandler :
        QueryHandler<GetDocumentTypeConfigurationQueryViewDTO>
    {              
        private readonly SaveDocumentTypeConfigurationCommandHandler _saveCommandHandler;
        private readonly DocumentTypeConfigurationViewProvider _documentTypeConfigurationViewProvider;

        public GetDocumentTypeConfigurationQueryHandler(SaveDocumentTypeConfigurationCommandHandler saveCommandHandler,
            DocumentTypeConfigurationViewProvider documentTypeConfigurationViewProvider)
        {
            _saveCommandHandler = saveCommandHandler;
            _documentTypeConfigurationViewProvider = documentTypeConfigurationViewProvider;
        }

        /// <summary>
        /// The result carries only a save command draft, so permission is taken from the save
        /// handler rather than checked separately.
        /// </summary>
        public override bool CanExecute(Profile profile) => _saveCommandHandler.CanExecute(profile);

        protected override object Execute(GetDocumentTypeConfigurationQueryViewDTO queryViewDto)
        {
            var view = _documentTypeConfigurationViewProvider.GetView(queryViewDto.Id);
            // The control factory is derived from the loaded view, so GetView must run before this
            // call.
            var controlFactory = _documentTypeConfigurationViewProvider.GetControlFactory(view);
            // The query's ProfileId is passed along with the view and factory, so the draft is
            // built for the profile that asked.
            var saveCommand = _saveCommandHandler.CreateDraft(queryViewDto.ProfileId, view, controlFactory);
            return new DocumentTypeConfigurationDetailsViewDTO()
            {
                SaveCommand = saveCommand
            };
        }
    }
}
