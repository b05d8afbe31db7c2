using Demands.Core.Model.Organization;
using Demands.Services;
using OrgRelationTypeIds = OrgStructure.Model.RelationType;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Seeds the relation types the program looks up by id (unit coordinators and role editors,
/// representatives, assistants, successors, time keepers, procuration access), so an organization that
/// lacks one of them still works.
/// </summary>
public class WellKnownRelationTypesSeedLoader : ISeedLoader<RelationTypeSeeder>
{
    /// <summary>Person -> org unit: keeps the time sheet of the unit (registered at the org structure start).</summary>
    private static readonly Guid TimeKeeperTypeId = new("F00219E0-E7FD-4E1F-A684-C286AED13833");

    public Task Load(RelationTypeSeeder seeder, CancellationToken ct)
    {
        seeder.Add(
        [
            new OrgRelationType(OrgRelationType.CoordinatorEmployeeAndOrgUnitId, "Куратор подразделения",
                "Сотрудник курирует подразделение"),
            new OrgRelationType(OrgRelationType.AssistantEmployeeAndAppointmentId, "Помощник",
                "Сотрудник помогает работнику, занимающему назначение"),
            new OrgRelationType(OrgRelationTypeProvider.RoleEditorTypeId, "Редактор ролей подразделения",
                "Сотрудник может изменять роли в подразделении"),
            new OrgRelationType(OrgRelationTypeProvider.RepresentativeTypeId, "Представитель подразделения",
                "Сотрудник представляет подразделение и видит его документы"),
            new OrgRelationType(OrgRelationTypeProvider.SuccessorTypeId, "Преемник",
                "Сотрудник принимает документы прежнего назначения"),
            new OrgRelationType(TimeKeeperTypeId, "Табельщик", "Сотрудник ведёт табель подразделения"),
            new OrgRelationType(OrgRelationTypeIds.AccessReceiverProcurationId, "Доступ к доверенности",
                "Сотрудник может видеть и использовать доверенность"),
        ]);

        return Task.CompletedTask;
    }
}
