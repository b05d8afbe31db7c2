using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// What the steps of one view build share: the view being filled and the organisation it is made of.
/// </summary>
public class DemandsOrganizationViewBuilderContext
{
    public DemandsOrganizationViewBuilderContext(DemandsOrganizationView view, Organization organization)
    {
        View = view;
        Organization = organization;
    }

    public DemandsOrganizationView View { get; }

    public Organization Organization { get; }
}
