using Demands.Core.Model.Documents;
using Demands.Services.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.DocumentParts;

/// <summary>
/// Finds the part of a document's type that fulfils a contract (the most derived part the type
/// was given for its model class) and makes it, with its services, from the container.
/// </summary>
public class DocumentPartResolver(IServiceProvider serviceProvider)
{
    /// <summary>The printed form of the document, from its type's template part.</summary>
    public IDocumentTemplate ResolveDocumentTemplate(Document document)
    {
        var partType = GetPartType(document, typeof(IDocumentTemplatePart<>))
            ?? throw new NotSupportedException($"Для вида документа '{document.Type}' не задан печатный шаблон");
        var part = (IDocumentTemplatePart)ActivatorUtilities.CreateInstance(serviceProvider, partType);
        return part.CreateTemplate(document);
    }

    /// <summary>The part type of the document's type implementing the generic contract; null when there is none.</summary>
    public Type GetPartType(Document document, Type genericContract)
    {
        var parts = document.Type?.Parts;
        if (parts == null)
            return null;

        return parts.PartTypes
            .Where(x => x.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericContract
                                                   && i.GetGenericArguments()[0].IsInstanceOfType(document)))
            .OrderByDescending(x => Depth(x.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericContract).GetGenericArguments()[0]))
            .FirstOrDefault();
    }

    private static int Depth(Type type)
    {
        var depth = 0;
        for (var t = type; t != null; t = t.BaseType)
            depth++;
        return depth;
    }
}
