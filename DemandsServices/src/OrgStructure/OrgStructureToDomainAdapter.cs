/*
 * Maps org-structure model objects to their Demands domain counterparts. Each one is looked up by
 * Id in the DemandsOrganizationView, which the organization keeps in Views under the name of the
 * view type. The single-item conversions use the map indexers. ToSubstitutionsSafe uses
 * GetValueOrDefault and drops any substitution that has no entry in the view.
 */
using Demands.Core.Model.Organization;
using OrgStructure.Model;
using OrgStructure;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using Appointment = Demands.Core.Model.Organization.Appointment;
using Substitution = Demands.Core.Model.Organization.Substitution;

namespace Demands.Services.OrgStructure;

public static class OrgStructureToDomainAdapter
{
    public static DemandsOrganizationView GetDemandsView(this Organization org)
    {
        // The stored view is cast to DemandsOrganizationView, so an entry of another type under
        // this key fails with InvalidCastException.
        var treeView = (DemandsOrganizationView)org.Views[nameof(DemandsOrganizationView)];

        return treeView;
    }

    public static Employee ToEmployee(this Person self)
    {
        var employee = self.Organization.GetDemandsView().Employees[self.Id];

        return employee;
    }

    public static OrgUnit ToOrgUnit(this global::OrgStructure.Model.OrgUnit self)
    {
        var orgUnit = self.Organization.GetDemandsView().OrgUnits[self.Id];

        return orgUnit;
    }
    
    public static Appointment ToAppointment(this global::OrgStructure.Model.Appointment self)
    {
        var appointment = self.Organization.GetDemandsView().Appointments[self.Id];

        return appointment;
    }
    
    public static Substitution ToSubstitution(this global::OrgStructure.Model.Substitution self)
    {
        var substitution = self.Organization.GetDemandsView().Substitutions[self.Id];

        return substitution;
    }
    
    /// <summary>
    /// The sequence is lazy: each element's view is read when the result is enumerated, so the
    /// output reflects the view at that moment.
    /// </summary>
    public static IEnumerable<Substitution> ToSubstitutionsSafe(this IEnumerable<global::OrgStructure.Model.Substitution> self) 
        => self
            .Select(x => x.Organization.GetDemandsView().Substitutions.GetValueOrDefault(x.Id))
            .Where(x => x is not null);
}
