namespace Demands.Core.Model.WellKnown;

/// <summary>
/// Ids of the org groups the program seeds and relies on.
/// </summary>
public static class OrgGroups
{
    /// <summary>Employees responsible for substitutions.</summary>
    public static readonly Guid SubstitutionResponsiblesId = new("38f045aa-2526-4069-b2ce-ad17c145afa5");

    public static readonly Guid AllOrgUnitsId = new("7f864dae-a3c9-4078-97d5-cbc5fba42439");
    public static readonly Guid AllDepartmentsId = new("1f8ccec1-8775-4f44-a76b-cdbc6668b186");
    public static readonly Guid AllDivisionsId = new("bc55b3b2-c565-4a6f-8e91-4494cacaa9f9");
    public static readonly Guid AllWorkshopsId = new("f31ef510-de26-4719-8606-6d1cb8f278c9");
    public static readonly Guid AllAdministrationsId = new("de6eaa51-8740-4191-9a93-6df41a58ad37");

    /// <summary>Employees allowed to download documents of restricted distribution.</summary>
    public static readonly Guid DownloadingRestrictiveDocumentsId = new("aeea11cb-d161-43d7-ab30-b70a5c0dc741");

    /// <summary>Appointments that belong to top management.</summary>
    public static readonly Guid TopManagersId = new("8de1bc78-9935-4707-bd07-ec42826c4034");

    /// <summary>Employees who collect facsimiles of others.</summary>
    public static readonly Guid FacsimileCollectorsId = new("9ed2bdd5-3d68-46de-8780-483827e056e0");
}
