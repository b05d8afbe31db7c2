/*
 * Turns free text into implementation assignments. The text goes to the Solo AI client, and each
 * extracted task becomes one DocumentImplementor per appointment matched in the org structure, all
 * sharing the task's title, text and deadline. A task with no match still yields one implementor
 * with a null Appointment, so no extracted task is dropped.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.SoloAi;

namespace Demands.Infrastructure.SoloAi;

internal class ImplementationExtractor(SoloAiClient soloAiClient, IOrgStructureSearchService orgStructureSearch)
    : IImplementationExtractor
{
    public async Task<List<DocumentImplementor>> Extract(string text, CancellationToken ct)
    {
        var response = await soloAiClient.ExtractTasks(new ExtractTasksRequest(text), ct);
        var result = new List<DocumentImplementor>();
        foreach (var extractedTask in response.Tasks)
        {
            var implementors = await Convert(extractedTask);
            result.AddRange(implementors);
        }

        return result;
    }

    private async Task<List<DocumentImplementor>> Convert(ExtractTasksResponse.ExtractedTask task)
    {
        var implementationTasks = (await GetImplementors(task)).Select(
            x => new DocumentImplementor
            {
                Id = Guid.NewGuid(),
                Deadline = task.Deadline,
                Appointment = x,
                Task = new ImplementationTask
                {
                    Title = task.Annotation,
                    Text = task.Text,
                    Deadline = task.Deadline
                }
            }).ToList();

        if (implementationTasks.IsEmpty())
        {
            implementationTasks.Add(new DocumentImplementor
            {
                Id = Guid.NewGuid(),
                Deadline = task.Deadline,
                Appointment = null,
                Task = new ImplementationTask
                {
                    Title = task.Annotation,
                    Text = task.Text,
                    Deadline = task.Deadline
                }
            });
        }

        return implementationTasks;
    }

    /// <summary>
    /// Each responsible entry adds at most one appointment, tried by department first and then by
    /// person; entries that match nothing add nothing.
    /// </summary>
    private async Task<List<Appointment>> GetImplementors(ExtractTasksResponse.ExtractedTask task)
    {
        var implementors = new List<Appointment>();

        foreach (var responsible in task.Responsible)
        {
            if (!responsible.Department.IsNullOrEmpty())
            {
                // The "№" sign is stripped before searching. Deleted units and units without a
                // boss are skipped, and the boss of the first remaining unit is used.
                var department = (await orgStructureSearch.SearchOrgUnits(responsible.Department.Replace("№", "")))
                    .Where(x => !x.IsDeleted).FirstOrDefault(x => x.BossAppointment is not null);

                if (department != null)
                {
                    implementors.Add(department.BossAppointment);
                    // A department match wins, so the person fields of the same entry are not
                    // searched.
                    continue;
                }
            }

            if (!responsible.Person.IsNullOrEmpty())
            {
                // Dots become spaces, so initials joined to a surname by dots are searched as
                // separate words.
                var appointments = (await orgStructureSearch
                    .SearchAppointments(responsible.Person.Replace(".", " ")));
                // Without a staff position, the main appointment is preferred. With one,
                // candidates rank by post name starting with it, then by post name containing it,
                // then by being main, ignoring case. For example, position "head" ranks "Head of
                // sales" above "Deputy head", which in turn beats a post without that word.
                var implementor = responsible.StaffPosition.IsNullOrEmpty()
                    ? appointments.MaxBy(x => x.IsMain)
                    : appointments.OrderByDescending(x => x.PostName.StartsWith(responsible.StaffPosition,
                        StringComparison.OrdinalIgnoreCase)).ThenByDescending(x => x.PostName.Contains(
                        responsible.StaffPosition, StringComparison.OrdinalIgnoreCase)).ThenByDescending(x => x.IsMain)
                        .FirstOrDefault();

                if (implementor != null)
                {
                    implementors.Add(implementor);
                }
            }
        }

        return implementors;
    }
}
