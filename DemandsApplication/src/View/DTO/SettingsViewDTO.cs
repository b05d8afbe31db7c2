/*
 * Adds the procuration, digital-signature and facsimile mappings to the shared ViewDTOExtensions
 * and defines the view models for the settings page. ProcurationViewDTO is the two-way mapping
 * target for Procuration. ProcurationDetailsViewDTO pairs one procuration with the commands that
 * act on it. SettingsViewDTO bundles the query and command descriptors used by the settings
 * screens. Each mapping hands the work to the generic helpers, which look up exactly one
 * registered View converter for the entity/DTO pair.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Assistants;
using Demands.Application.View.DTO.Command.Facsimiles;
using Demands.Application.View.DTO.Command.Roles;
using Demands.Application.View.DTO.Command.Substitutions;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Assistants;
using Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Queries.Facsimiles;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Application.View.DTO.Queries.Roles;
using Demands.Application.View.DTO.Queries.Substitutions;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.Settings;
using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        /// <summary>
        /// Converts back to the domain Procuration through the View converter registered for this
        /// exact pair; FromDTO is called without a document.
        /// </summary>
        public static Procuration FromViewDTO(this ProcurationViewDTO self)
        {
            return FromDTO<Procuration, ProcurationViewDTO>(self);
        }

        /// <summary>
        /// Inverse of FromViewDTO above; both resolve the same converter lookup, keyed by
        /// Procuration and ProcurationViewDTO.
        /// </summary>
        public static ProcurationViewDTO ToViewDTO(this Procuration self)
        {
            return ToDTO<Procuration, ProcurationViewDTO>(self);
        }

        /// <summary>
        /// Digital signatures use their own converter pair, separate from the procuration one.
        /// </summary>
        public static EmployeeDigitalSignatureViewDTO ToViewDTO(this EmployeeDigitalSignature self)
        {
            return ToDTO<EmployeeDigitalSignature, EmployeeDigitalSignatureViewDTO>(self);
        }

        public static Facsimile FromViewDTO(this FacsimileViewDTO self)
        {
            return FromDTO<Facsimile, FacsimileViewDTO>(self);
        }
    }
}

namespace Demands.Application.View.DTO.Settings
{
    /// <summary>
    /// One authority granted by a procuration, held as a code with its description;
    /// ProcurationViewDTO lists these in Authorities.
    /// </summary>
    public class ProcurationAuthorityViewDTO : ViewDTO
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Groups one procuration with its activate, deactivate and access-update commands; each
    /// property is null unless the code building the page sets it.
    /// </summary>
    public class ProcurationDetailsViewDTO : ViewDTO
    {
        public DeactivateProcurationCommandViewDTO DeactivateCommand { get; set; }
        public ActivateProcurationCommandViewDTO ActivateCommand { get; set; }
        public ProcurationViewDTO Procuration { get; set; }
        public UpdateAccessProcurationCommandViewDTO UpdateAccessCommand { get; set; }
    }

    public class ProcurationViewDTO : ViewDTO
    {
        public Guid Id { get; set; }
        public string Number { get; set; }
        public string InternalNumber { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? RevocationDate { get; set; }
        public DateTime? DeactivationTime { get; set; }
        public AttachmentViewDTO ProofFile { get; set; }
        public AttachmentViewDTO GranterSignatureFile { get; set; }
        public OrgUnitViewDTO GranterOrganization { get; set; }
        public EmployeeViewDTO Granter { get; set; }
        public EmployeeViewDTO Proxy { get; set; }
        /// <summary>
        /// Defaults to a shared empty array, so a procuration with no authorities exposes an empty
        /// collection rather than null, unless a converter or caller assigns null.
        /// </summary>
        public IReadOnlyCollection<ProcurationAuthorityViewDTO> Authorities { get; set; } = Array.Empty<ProcurationAuthorityViewDTO>();
    }

    /// <summary>
    /// No constructor initialises anything here, so every query and command property is null until
    /// the building code assigns it.
    /// </summary>
    public class SettingsViewDTO : ViewDTO
    {
        public SearchDigitalSignaturesQueryViewDTO SearchDigitalSignaturesQuery { get; set; }
        public SearchProcurationsQueryViewDTO SearchProcurationsQuery { get; set; }
        public RegisterProcurationCommandViewDTO RegisterProcurationCommand { get; set; }

        public SearchSubstitutionsQueryViewDTO SearchSubstitutionsQuery { get; set; }
        public CreateSubstitutionsCommandViewDTO CreateSubstitutionsCommand { get; set; }

        public SearchRegistriesQueryViewDTO SearchRegistriesQuery { get; set; }

        public GetUserSettingsQueryViewDTO GetSettingsQuery { get; set; }

        public UpdateUserSettingsCommandViewDTO UpdateUserSettingsCommand { get; set; }

        public GetOrgUnitRolesQueryViewDTO GetOrgUnitRolesQuery { get; set; }

        public UpdateOrgUnitRolesCommandViewDTO UpdateOrgUnitRolesCommand { get; set; }

        public GetAssistantsQueryViewDTO GetAssistantsQuery { get; set; }

        public CreateAssistantCommandViewDTO CreateAssistantCommand { get; set; }

        public RemoveAssistantCommandViewDTO RemoveAssistantCommand { get; set; }

        public GetFacsimileQueryViewDTO GetFacsimileQuery { get; set; }

        public GetEmployeesFacsimileQueryViewDTO GetEmployeesFacsimileQuery { get; set; }

        public SaveFacsimileCommandViewDTO SaveFacsimileCommand { get; set; }

        public SearchDocumentTypesQueryViewDTO SearchDocumentTypesQuery { get; set; }

        public GetDocumentTypeConfigurationQueryViewDTO GetDocumentTypeConfigurationQuery { get; set; }
    }
}
