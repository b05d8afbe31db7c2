/*
 * Checks the org structure the started app loads: the tree root, lookup of an organisation by a
 * code, an employee's main appointment, the supervisor chain above it, and the top management.
 * Services come straight from the app's root provider, with no ServiceContext user.
 */
using Demands.Services;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// Org-structure lookups over the shipped organisation: ООО «Пример» (ivanov, general director;
/// orlova his secretary) > Дирекция (petrova) > Отдел документооборота (sidorov, chief;
/// kuznetsova) > Группа архива (smirnov).
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class OrgStructureTests(DemandsApp app)
{
    private static readonly Guid Root = Guid.Parse("0a000000-0000-4000-8000-000000000001");
    private static readonly Guid Department = Guid.Parse("0a000000-0000-4000-8000-000000000003");
    private static readonly Guid Ivanov = Guid.Parse("0a000000-0000-4000-8000-0000000000c9");
    private static readonly Guid Petrova = Guid.Parse("0a000000-0000-4000-8000-0000000000ca");
    private static readonly Guid Sidorov = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");

    [Fact]
    public async Task OrgUnits_FormTheTreeOfTheFile()
    {
        await app.StartedAsync();
        var orgUnits = app.Services.GetRequiredService<IOrgUnitService>();

        Assert.Equal(Root, orgUnits.GetRoot().Id);
        // Looking up this code returns the root unit itself.
        Assert.Equal(Root, orgUnits.GetOrganization("7700000001").Id);
    }

    [Fact]
    public async Task Employee_HasMainAppointment_AndReportsToTheChiefsAboveIt()
    {
        await app.StartedAsync();
        var employees = app.Services.GetRequiredService<IEmployeeService>();
        var appointments = app.Services.GetRequiredService<IAppointmentService>();

        var kuznetsova = employees.GetEmployee(Kuznetsova);
        Assert.Equal(Department, kuznetsova.MainAppointment.OrgUnit.Id);
        // Supervisors come nearest first: the department chief, then the directorate's head, then
        // the general director.
        Assert.Equal([Sidorov, Petrova, Ivanov],
            appointments.GetSupervisors(kuznetsova.MainAppointment.Id).Select(x => x.Employee.Id));

        // Order() sorts by Guid, so the expected list is written in Guid order, not by rank.
        Assert.Equal([Ivanov, Petrova], appointments.GetTopManagement().Select(x => x.Employee.Id).Order());
    }
}
