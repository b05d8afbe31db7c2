/*
 * Adds to the view scope the id of each document type whose ViewScope shares at least one id with
 * the scope already collected. The result therefore depends on what the builders that ran earlier
 * put there. For example, with scope {A} and a type whose ViewScope is {A, B}, that type's id is
 * added.
 */
using System.Linq;
using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Types;

namespace Demands.Services.Profiles.Contexts.Builders;

class DocumentTypeViewerProfileContextBuilder : IProfileContextBuilder
{
    private IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

    public void Apply(Profile profile, ProfileContext context)
    {
        foreach (var documentType in DocumentTypeProvider.GetAllTypes())
        {
            if (documentType.ViewScope.Intersect(context.ViewDemandScope).Any())
                context.ViewDemandScope.Add(documentType.Id);
        }
    }
}
