using Demands.Core.CommandPattern;
using Demands.Core.Model.DocumentTypes;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Types;

/// <summary>
/// Collects the actions of a document type while its factory builds it; actions come from the
/// container (they are registered as their own classes), so they get their services.
/// </summary>
public class DocumentTypeActionListBuilder
{
    private readonly IServiceProvider _serviceProvider;
    private readonly List<IDocumentAction> _actions = new();

    public DocumentTypeActionListBuilder(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>Adds the action; one of the same command type added earlier is replaced.</summary>
    public DocumentTypeActionListBuilder Add<TAction>() where TAction : IDocumentAction =>
        Add(_serviceProvider.GetService<TAction>() ?? ActivatorUtilities.CreateInstance<TAction>(_serviceProvider));

    public DocumentTypeActionListBuilder Add(IDocumentAction action)
    {
        _actions.RemoveAll(x => x.CommandType == action.CommandType);
        _actions.Add(action);
        return this;
    }

    /// <summary>Forgets what was added, for building the type again.</summary>
    public void Clear() => _actions.Clear();

    public void ApplyTo(DocumentType documentType) => _actions.ForEach(documentType.AddAction);
}
