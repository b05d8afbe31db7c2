using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions;

/// <summary>The relations of the well-known types, typed.</summary>
public static class OrgRelationServiceExtensions
{
    public static List<AssistanceRelation> GetAllAssistanceRelations(this IOrgRelationService self) =>
        self.GetByTypeId(OrgRelationType.AssistantEmployeeAndAppointmentId).OfType<AssistanceRelation>().ToList();

    /// <summary>The assistants of the appointment.</summary>
    public static List<AssistanceRelation> GetAssistantRelations(this IOrgRelationService self, Appointment appointment) =>
        self.GetEmployeeAppointmentRelations(appointment).OfType<AssistanceRelation>().ToList();

    /// <summary>The assistances of the employee that are in force: the assisted appointment is active and the assistant not fired.</summary>
    public static List<AssistanceRelation> GetActualAssistantRelations(this IOrgRelationService self, Employee assistant) =>
        self.GetEmployeeAppointmentRelations(assistant).OfType<AssistanceRelation>()
            .Where(x => IsActual(x))
            .ToList();

    /// <summary>The assistances of the appointment that are in force.</summary>
    public static List<AssistanceRelation> GetActualAssistantRelations(this IOrgRelationService self, Appointment appointment) =>
        self.GetEmployeeAppointmentRelations(appointment).OfType<AssistanceRelation>()
            .Where(x => IsActual(x))
            .ToList();

    /// <summary>The former posts the employee took over (employee -> appointment).</summary>
    public static List<OrgRelation<Employee, Appointment>> GetSuccessorRelations(this IOrgRelationService self, Employee successor) =>
        self.GetEmployeeAppointmentRelations(successor).Where(x => x.Type?.Id == OrgRelationTypeProvider.SuccessorTypeId).ToList();

    /// <summary>The successors of the appointment.</summary>
    public static List<OrgRelation<Employee, Appointment>> GetSuccessorRelations(this IOrgRelationService self, Appointment appointment) =>
        self.GetEmployeeAppointmentRelations(appointment).Where(x => x.Type?.Id == OrgRelationTypeProvider.SuccessorTypeId).ToList();

    /// <summary>The org units the employee represents.</summary>
    public static List<EmployeeOrgUnitRelation> GetRepresentativeRelations(this IOrgRelationService self, Employee employee) =>
        self.GetEmployeeOrgUnitRelations(employee).Where(x => x.Type?.Id == OrgRelationTypeProvider.RepresentativeTypeId).ToList();

    /// <summary>The org units whose roles the employee may edit.</summary>
    public static List<EmployeeOrgUnitRelation> GetRoleEditorRelations(this IOrgRelationService self, Employee employee) =>
        self.GetEmployeeOrgUnitRelations(employee).Where(x => x.Type?.Id == OrgRelationTypeProvider.RoleEditorTypeId).ToList();

    private static bool IsActual(AssistanceRelation relation) =>
        relation.Appointment is { IsActive: true } && relation.Assistant is { IsFired: false };
}
