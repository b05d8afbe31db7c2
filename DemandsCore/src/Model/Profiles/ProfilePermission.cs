using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Profiles;

/// <summary>
/// What a profile may do beyond reading its own documents; granted by the profile context builders.
/// </summary>
/// <remarks>
/// The web and mobile clients name several permissions differently; such names are aliases. Each
/// value's main name is declared first (values in ascending order) so that
/// <see cref="Enum.ToString()"/> and JSON give the main name.
/// </remarks>
[Newtonsoft.Json.JsonConverter(typeof(CanonicalEnumNameConverter))]
public enum ProfilePermission
{
    /// <summary>Sign in on behalf of other employees.</summary>
    AuthorizeAsOtherEmployees = 1,

    /// <summary>Create documents.</summary>
    CreateDocument = 2,
    CreateDocumentFlow = CreateDocument,

    /// <summary>Edit the assistants of an appointment.</summary>
    CreateAssistant = 3,
    EditAssistants = CreateAssistant,

    /// <summary>Edit the coordinators of an org unit.</summary>
    CreateCoordinator = 4,
    EditCoordinators = CreateCoordinator,

    /// <summary>Edit the representatives of an org unit.</summary>
    CreateRepresentative = 5,
    EditRepresentatives = CreateRepresentative,

    /// <summary>Edit substitutions.</summary>
    CreateSubstitution = 6,
    EditSubstitutions = CreateSubstitution,

    /// <summary>Edit the role editors of an org unit.</summary>
    CreateRoleEditor = 7,
    EditOrgUnitRoleEditors = CreateRoleEditor,

    /// <summary>Edit roles in every org unit.</summary>
    CreateRoleInAllOrgUnits = 8,
    ChangeConfigurations = CreateRoleInAllOrgUnits,

    /// <summary>Do the regular work on a document: take it in work, implement, acquaint.</summary>
    MakeRegularInWorkActions = 9,
    TakeInWorkDocument = MakeRegularInWorkActions,
    Implementer = MakeRegularInWorkActions,
    DocumentImplement = MakeRegularInWorkActions,

    /// <summary>Set the responsibles of a document.</summary>
    SetResponsibles = 10,
    DocumentManager = SetResponsibles,
    DocumentSetResponsibles = SetResponsibles,

    /// <summary>Write procurations (powers of attorney).</summary>
    POAWrite = 11,

    /// <summary>See the title assignments of org units.</summary>
    SelectOrgUnitTitleAssignments = 12,

    /// <summary>See the assignments of org units.</summary>
    SelectOrgUnitAssignments = 13,

    /// <summary>Edit the assignments of org units.</summary>
    OrgUnitAssignmentEditing = 14,

    /// <summary>Edit assignments in any org unit.</summary>
    AdminAssignments = 15
}
