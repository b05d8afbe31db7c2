using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Contractors;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.DTO.Registries;
using Demands.Application.View.DTO.Settings;
using Demands.Application.View.DTO.User;
using Demands.Common;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Converters.View.Push;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Registries;
using Demands.Services;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules
{
    /// <summary>
    /// Converts the domain model to the web client's DTOs and back: every converter of View/, and
    /// the pairs the web client converts that have no converter of their own.
    /// </summary>
    public class ViewConvertersModule : IModule
    {
        public void RegisterServices(IServiceCollection batch)
        {
            batch.RegisterConverters(typeof(AutomapperViewDTOConverter<,>));

            // Member by member, like the mobile pairs registered without a converter.
            batch.RegisterConverter(new AutomapperViewDTOConverter<Period, PeriodViewDTO>());
            batch.RegisterConverter(new AutomapperViewDTOConverter<RetroactiveRegistrationStrategy, RetroactiveRegistrationStrategyViewDTO>());
            batch.RegisterConverter(new AutomapperViewDTOConverter<WetSignatureApprover, WetSignatureApproverViewDTO>());
            batch.RegisterConverter(new AutomapperViewDTOConverter<DocumentScopeDeclensionCorrection, DocumentScopeDeclensionCorrectionViewDTO>());
            batch.RegisterConverter(new AutomapperViewDTOConverter<AuthenticationResult, AuthenticationResultViewDTO>());
            batch.RegisterConverter(new AutomapperViewDTOConverter<ProcurationAuthority, ProcurationAuthorityViewDTO>());
            // Enum members the web client shows as a value with its display name.
            batch.RegisterConverter(new EnumValueViewDTOConverter<SecurityClassification>());
            batch.RegisterConverter(new EnumValueViewDTOConverter<DigitalSignatureCertificateOwner>());
            // The plain document-changed push uses the shared base as it is.
            batch.RegisterConverter(new DocumentChangedMessageViewDTOConverter<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO>());
        }
    }
}
