using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>
/// A part taken from the document being registered (its type, the author's org unit); the editor
/// groups these apart from the fixed parts. An example shows the type's display name.
/// </summary>
public abstract class VariableComponentType : RegistryNumberComponentType
{
    public override string RenderExample(RegistryNumberComponent component) => $"[{DisplayName}]";
}

/// <summary>The short name of the document's type.</summary>
public class DocumentTypeComponentType : VariableComponentType
{
    public override string Name => "DocumentType";

    public override string DisplayName => "Вид документа";

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate) =>
        document?.Type?.ShortName;
}

/// <summary>The number of the org unit of the document's author.</summary>
public class AuthorOrgUnitNumberComponentType : VariableComponentType
{
    public override string Name => "AuthorOrgUnitNumber";

    public override string DisplayName => "Номер подразделения автора";

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate) =>
        GetOrgUnit(document) is { } orgUnit ? orgUnit.Number.ToString() : null;

    private static OrgUnit GetOrgUnit(Document document) => document?.AuthorProfile?.Appointment?.OrgUnit;
}
