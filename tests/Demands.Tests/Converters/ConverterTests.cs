using Demands.Application.Mobile;
using Demands.Application.Tablet;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Demands.Tests.Web;
using Demands.Web.Common.Startup;
using Demands.Web.Common.Startup.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Converters;

/// <summary>
/// The mapping configuration the program builds at start from all its converters, a document
/// taken through the web, mobile and tablet conversions the handlers use, and a section read back
/// from its stored JSON.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class ConverterTests(DemandsApp app)
{
    // kuznetsova, a specialist of the shipped organisation.
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");

    [Fact]
    public async Task MappingConfigurationOfEveryConverter_IsValid()
    {
        await app.StartedAsync();
        // The start-up task builds the configuration from every registered converter and asserts
        // that each destination member has a source or is ignored.
        var task = app.Services.GetServices<IStartupTask>().OfType<AutomapperStartupTask>().Single();
        await task.Run(CancellationToken.None);
    }

    [Fact]
    public async Task NewDemand_ConvertsToViewMobileAndTabletDTOs()
    {
        await app.StartedAsync();
        // A new demand as the create command gets it: the type's draft for its author, numbered by
        // the program's number provider (not stored).
        var (document, view, mobile, tablet) = await ServiceContext.As(app, Kuznetsova, services =>
        {
            var profile = services.GetRequiredService<IUserService>().User.Profile;
            var draft = services.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId).SafeCreateDraft(profile);
            draft.Number = services.GetRequiredService<DocumentNumberProvider>().GetNewNumber();
            draft.Title = "Подготовить архив";
            return Task.FromResult((draft, draft.ToViewDTO(), draft.ToMobileDTO(), draft.ToTabletDTO()));
        });

        var number = document.Number.ToString();
        Assert.Equal((document.Id, "Подготовить архив", number, document.State.ToString()), (view.Id, view.Title, view.Number, view.State));
        Assert.Equal(Kuznetsova, view.Author.Employee.Id);
        Assert.Equal(DemandTypeFactory.DocumentTypeId, view.DocumentType.Id);

        Assert.Equal((document.Id, "Подготовить архив", number, document.State.ToString()), (mobile.Id, mobile.Title, mobile.Number, mobile.State.ToString()));
        Assert.Equal(document.AuthorProfile.Appointment.Id, mobile.Author.Id);

        Assert.Equal((document.Id, "Подготовить архив", number, document.State.ToString()), (tablet.Id, tablet.Title, tablet.Number, tablet.State));
        Assert.Equal(DemandTypeFactory.DocumentTypeId, tablet.DocumentType.Id);
    }

    [Fact]
    public async Task StoredSection_IsReadBackWithItsLayout()
    {
        await app.StartedAsync();
        var profileId = Guid.NewGuid();
        var section = new SectionDataDTO
        {
            Id = Guid.NewGuid(), Name = "Входящие", Profile = new ProfileDataDTO { Id = profileId }, EmployeeId = Kuznetsova,
            PrimaryCounterTabsIds = [Guid.NewGuid()], SuggestedSearchQueriesIds = [Guid.NewGuid()], SuggestedTokenDefinitions = ["author"]
        };

        // As a background job of the program stores it: the storage API resolves through the job's scope.
        var accessor = app.Services.GetRequiredService<JobContextAccessor>();
        using (var scope = app.Services.CreateScope())
        {
            accessor.JobContext = new JobContext { JobId = nameof(ConverterTests), ServiceProvider = scope.ServiceProvider };
            try
            {
                ChangeStorage.Update(section);
                await ChangeStorage.SaveChanges();
            }
            finally
            {
                accessor.JobContext = null;
            }
        }

        using var readScope = app.Services.CreateScope();
        var stored = Assert.Single(await readScope.ServiceProvider.GetRequiredService<ISectionDataService>().Get([profileId]));
        Assert.Equal((section.Id, section.Name, profileId, Kuznetsova), (stored.Id, stored.Name, stored.Profile.Id, stored.EmployeeId));
        Assert.Equal(section.PrimaryCounterTabsIds, stored.PrimaryCounterTabsIds);
        Assert.Equal(section.SuggestedSearchQueriesIds, stored.SuggestedSearchQueriesIds);
        Assert.Equal(section.SuggestedTokenDefinitions, stored.SuggestedTokenDefinitions);
    }
}
