/*
 * Saves an edited document type configuration for administrators and copies its name, short name
 * and discussion message receiver scope onto the document type itself. Execute turns the view DTO
 * into a model through DocumentTypeConfigurationViewProvider and validates it. It then records a
 * change entry in ChangeStorage, updates the document type and the view provider's configuration,
 * and returns null. CreateDraft packages a configuration together with the controls from the given
 * factory so the client can edit it.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.DocumentTypeConfigurations;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;
using System;

namespace Demands.Application.View.CommandHandlers.DocumentTypeConfigurations
{
    public sealed class SaveDocumentTypeConfigurationCommandHandler :
        CommandHandler<SaveDocumentTypeConfigurationCommandViewDTO>
    {
        private readonly IUserService _userService;
        private readonly DocumentTypeConfigurationViewProvider _documentTypeConfigurationViewProvider;
        private readonly IDocumentTypeProvider _documentTypeProvider;

        public SaveDocumentTypeConfigurationCommandHandler(IUserService userService,
            DocumentTypeConfigurationViewProvider documentTypeConfigurationViewProvider,
            IDocumentTypeProvider documentTypeProvider)
        {
            _userService = userService;
            _documentTypeConfigurationViewProvider = documentTypeConfigurationViewProvider;
            _documentTypeProvider = documentTypeProvider;
        }

        /// <summary>
        /// Only the admin check decides here; the profile argument is not consulted.
        /// </summary>
        public override bool CanExecute(Profile profile)
        {
            return _userService.IsAdmin();
        }

        protected override object? Execute(SaveDocumentTypeConfigurationCommandViewDTO request)
        {
            DocumentTypeConfiguration editedConfig = _documentTypeConfigurationViewProvider.GetConfiguration(request.Configuration);
            // Validation runs before anything is stored, so a blank name leaves ChangeStorage, the
            // document type and the view provider untouched.
            Validate(editedConfig);
            // The change entry is added before the document type is updated. If UpdateDocumentType
            // throws, the entry has already been added.
            ChangeStorage.Add(new SaveDocumentTypeConfigurationChange { Configuration = editedConfig.ToDataDTO() });
            UpdateDocumentType(editedConfig);
            return null;
        }

        internal SaveDocumentTypeConfigurationCommandViewDTO CreateDraft(Guid profileId, 
            BaseDocumentTypeConfigurationViewDTO config, IDocumentTypeConfigurationControlFactory controlFactory)
        {
            return new SaveDocumentTypeConfigurationCommandViewDTO
            {
                Configuration = config,
                ProfileId = profileId,
                Controls = controlFactory.GetControls()
            };
        }

        /// <summary>
        /// Copies exactly three fields from the configuration onto the document type looked up by
        /// the same id, and saves it through the provider. It then hands the edited configuration
        /// to the view provider.
        /// </summary>
        private void UpdateDocumentType(DocumentTypeConfiguration editedConfig)
        {
            var documentType = _documentTypeProvider.GetType(editedConfig.Id);
            documentType.Name = editedConfig.Name;
            documentType.ShortName = editedConfig.ShortName;
            documentType.DiscussionMessageReceiverScope = editedConfig.DiscussionMessageReceiverScope;

            _documentTypeProvider.Update(documentType);

            _documentTypeConfigurationViewProvider.Update(editedConfig);
        }

        private static void Validate(DocumentTypeConfiguration configuration)
        {
            // Null, empty and whitespace-only names are rejected; no other field is checked.
            if (configuration.Name.IsNullOrWhiteSpace())
                throw new ValidationException();
        }
    }
}
