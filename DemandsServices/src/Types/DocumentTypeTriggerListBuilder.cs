using Demands.Core.CommandPattern;
using Demands.Core.Model.DocumentTypes;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Types;

/// <summary>Collects the triggers of a document type: each runs after actions (or triggers) of a source type.</summary>
public class DocumentTypeTriggerListBuilder
{
    private readonly IServiceProvider _serviceProvider;
    private readonly List<(Type Source, IDocumentTrigger Trigger)> _triggers = new();

    public DocumentTypeTriggerListBuilder(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>Runs <typeparamref name="TTrigger"/> after each action or trigger of (or derived from) <typeparamref name="TSource"/>.</summary>
    public DocumentTypeTriggerListBuilder Add<TSource, TTrigger>() where TTrigger : IDocumentTrigger =>
        Add(typeof(TSource), _serviceProvider.GetService<TTrigger>() ?? ActivatorUtilities.CreateInstance<TTrigger>(_serviceProvider));

    public DocumentTypeTriggerListBuilder Add(Type sourceType, IDocumentTrigger trigger)
    {
        _triggers.Add((sourceType, trigger));
        return this;
    }

    /// <summary>Forgets what was added, for building the type again.</summary>
    public void Clear() => _triggers.Clear();

    public void ApplyTo(DocumentType documentType) => _triggers.ForEach(x => documentType.AddTrigger(x.Source, x.Trigger));
}
