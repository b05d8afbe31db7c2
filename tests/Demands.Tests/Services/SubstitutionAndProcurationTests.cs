/*
 * Creates substitutions and a procuration through their services as Ivanov, inside ServiceContext,
 * and checks the lookups and profiles they produce. The substitution is removed in finally, and
 * the refused batch must leave the stored count unchanged. The procuration gets a random number so
 * that repeated runs on the shared app do not find earlier ones.
 */
using Demands.Common;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Profiles;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// Substitutions and procurations kept in the org structure, with what they give: orlova, the
/// secretary, stands in for petrova and acts by ivanov's procuration.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class SubstitutionAndProcurationTests(DemandsApp app)
{
    private static readonly Guid Ivanov = Guid.Parse("0a000000-0000-4000-8000-0000000000c9");
    private static readonly Guid Petrova = Guid.Parse("0a000000-0000-4000-8000-0000000000ca");
    private static readonly Guid Orlova = Guid.Parse("0a000000-0000-4000-8000-0000000000ce");

    [Fact]
    public async Task Substitution_GivesTheSubstituteAProfileOnTheAbsenteesPost_UntilRemoved()
    {
        await app.StartedAsync();
        await ServiceContext.As(app, Ivanov, async services =>
        {
            var substitutions = services.GetRequiredService<ISubstitutionService>();
            var profiles = services.GetRequiredService<IProfileService>();
            var employees = services.GetRequiredService<IEmployeeService>();
            var orlova = employees.GetEmployee(Orlova);
            var petrovaPost = employees.GetEmployee(Petrova).MainAppointment;
            var substitution = new Substitution
            {
                Appointment = petrovaPost, Substitute = orlova, Reason = "Отпуск", OrderNumber = "17-к",
                From = SystemTime.Today, To = SystemTime.Today.AddDays(7)
            };

            // Once created, the substitution can be found by id as the same instance, and by post
            // and date.
            await substitutions.CreateAsync(substitution);
            try
            {
                Assert.Same(substitution, substitutions.Get(substitution.Id));
                Assert.Contains(substitutions.GetFor(petrovaPost, DateOnly.FromDateTime(SystemTime.Today)), x => x.Id == substitution.Id);
                var aggregated = profiles.GetMyAggregatedProfiles(orlova);
                // The substitute gains an aggregated profile of type Substitute on petrova's post,
                // and that post in turn lists orlova's Substitute profile among the profiles on
                // it.
                Assert.Contains(aggregated, x => x.MainProfile.Type == ProfileType.Substitute && x.MainProfile.Appointment == petrovaPost);
                Assert.Contains(profiles.GetProfilesWithMe(petrovaPost), x => x.Type == ProfileType.Substitute && x.RealEmployee == orlova);
            }
            finally
            {
                // Removal runs in finally so that a failed assertion does not leave the
                // substitution to other tests sharing the app.
                await substitutions.RemoveAsync([substitution], default);
            }
            // After removal orlova has no Substitute profile left.
            Assert.DoesNotContain(profiles.GetMyProfiles(orlova), x => x.Type == ProfileType.Substitute);
            return 0;
        });
    }

    [Fact]
    public async Task SubstitutionBatch_WithDifferentPeriods_IsRefusedWhole()
    {
        await app.StartedAsync();
        await ServiceContext.As(app, Ivanov, async services =>
        {
            var substitutions = services.GetRequiredService<ISubstitutionService>();
            var employees = services.GetRequiredService<IEmployeeService>();
            var batch = Guid.NewGuid();
            // All entries share one BatchId but end after different numbers of days.
            Substitution For(int days) => new()
            {
                Appointment = employees.GetEmployee(Petrova).MainAppointment, Substitute = employees.GetEmployee(Orlova),
                From = SystemTime.Today, To = SystemTime.Today.AddDays(days), BatchId = batch
            };
            var count = substitutions.GetAll().Count;

            // The whole batch is refused, and the count taken before shows not even its first
            // entry was kept.
            await Assert.ThrowsAnyAsync<Exception>(() => substitutions.AddAsync([For(3), For(5)], default));
            Assert.Equal(count, substitutions.GetAll().Count);
            return 0;
        });
    }

    [Fact]
    public async Task Procuration_IsFoundByNumber_AndStopsActingWhenDeactivated()
    {
        await app.StartedAsync();
        await ServiceContext.As(app, Ivanov, async services =>
        {
            var procurations = services.GetRequiredService<IProcurationService>();
            var employees = services.GetRequiredService<IEmployeeService>();
            var orlova = employees.GetEmployee(Orlova);
            var procuration = new Procuration
            {
                Number = "Д-" + Guid.NewGuid().ToString("N")[..6], IssueDate = SystemTime.Today, ExpirationDate = SystemTime.Today.AddYears(1),
                Granter = employees.GetEmployee(Ivanov), Proxy = orlova,
                GranterOrganization = services.GetRequiredService<IOrgUnitService>().GetRoot()
            };

            // Created with orlova in the proxy list, the procuration then appears in her
            // ProxyProcurations.
            await procurations.Create(procuration, [orlova]);
            Assert.Same(procuration, procurations.GetByNumber(procuration.Number).Single());
            Assert.Contains(procuration, orlova.ProxyProcurations);
            Assert.True(procuration.IsActive);

            // Deactivation at the current time turns IsActive off on the procuration read back by
            // id.
            await procurations.Deactivate(procuration, SystemTime.Now);
            Assert.False(procurations.Get(procuration.Id).IsActive);
            return 0;
        });
    }
}
