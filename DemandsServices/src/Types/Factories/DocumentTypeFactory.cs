using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;

namespace Demands.Services.Types.Factories;

/// <summary>
/// Base of the factories that build a document type in code: names and settings, then the
/// actions and triggers of the type.
/// </summary>
public abstract class DocumentTypeFactory : IDocumentTypeFactory
{
    private readonly DocumentTypeActionListBuilder _actions;
    private readonly DocumentTypeTriggerListBuilder _triggers;

    protected DocumentTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
    {
        _actions = actions;
        _triggers = triggers;
    }

    public abstract Guid TypeId { get; }

    /// <summary>The model class of the type's documents.</summary>
    protected abstract Type ModelType { get; }

    protected abstract Document CreateEmptyDocument();

    public DocumentType Create()
    {
        var type = new DocumentType
        {
            Id = TypeId,
            ModelType = ModelType,
            CreateEmptyDocument = CreateEmptyDocument
        };
        ConfigureType(type);
        _actions.Clear();
        _triggers.Clear();
        ConfigureActions(_actions);
        ConfigureTriggers(_triggers);
        _actions.ApplyTo(type);
        _triggers.ApplyTo(type);
        return type;
    }

    /// <summary>Names and settings of the type.</summary>
    protected abstract void ConfigureType(DocumentType type);

    protected abstract void ConfigureActions(DocumentTypeActionListBuilder actions);

    /// <summary>By default, after every action, those it gave work to are told.</summary>
    protected virtual void ConfigureTriggers(DocumentTypeTriggerListBuilder triggers) =>
        triggers.Add<Core.CommandPattern.IDocumentAction, Triggers.NotifyDocumentMembersTrigger>();
}

/// <summary>A factory of a type whose documents are <typeparamref name="TDocument"/>.</summary>
public abstract class DocumentTypeFactory<TDocument> : DocumentTypeFactory where TDocument : Document, new()
{
    protected DocumentTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }

    protected override Type ModelType => typeof(TDocument);

    protected override Document CreateEmptyDocument() => new TDocument();
}
