/*
 * Returns the same three implementors on every call, each with new Guid ids. Only the first one
 * takes data from the org-unit service.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.SoloAi;

namespace Demands.Infrastructure.SoloAi;

internal class FakeImplementationExtractor : IImplementationExtractor
{
    private IOrgUnitService _orgUnitService;

    public FakeImplementationExtractor(IOrgUnitService orgUnitService)
    {
        _orgUnitService = orgUnitService;
    }
    
    public Task<List<DocumentImplementor>> Extract(string text, CancellationToken ct)
    {
        return Task.FromResult(new List<DocumentImplementor>(
        [
            new DocumentImplementor
            {
                // The first item gets a deadline three days after SystemTime.Today. Its
                // appointment is the boss appointment of the first Enterprise-level unit, or null
                // when there is no such unit. The second item has neither a deadline nor an
                // appointment. The third has a five-day deadline and a task with no title.
                Id = Guid.NewGuid(),
                Deadline = SystemTime.Today.AddDays(3),
                Appointment = _orgUnitService.GetAll().FirstOrDefault(x => x.Level == Core.Model.Organization.OrgUnitLevel.Enterprise)?.BossAppointment,
                Task = new ImplementationTask
                {
                    Id = Guid.NewGuid(),
                    Title = "Test title",
                    Text = "Test text"
                }
            },
            new DocumentImplementor
            {
                Id = Guid.NewGuid(),
                Task = new ImplementationTask
                {
                    Id = Guid.NewGuid(),
                    Title = "Test title2",
                    Text = "Test text2"
                }
            },
            new DocumentImplementor
            {
                Id = Guid.NewGuid(),
                Deadline = SystemTime.Today.AddDays(5),
                Task = new ImplementationTask
                {
                    Id = Guid.NewGuid(),
                    Text = "Test text3"
                }
            }
        ]));
    }
}
