using Demands.Core.Model.Documents;

namespace Demands.Services.Types.Factories;

/// <summary>
/// The errand (поручение): a document that gives tasks to responsibles and is implemented through
/// its implementation slots.
/// </summary>
public abstract class ErrandTypeFactory<TDocument> : DocumentTypeFactory<TDocument> where TDocument : Errand, new()
{
    public static readonly Guid DocumentTypeId = new("3c7b0e8a-6a51-4f1e-9d2a-1b0f5c4e7d11");

    protected ErrandTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }

    public override Guid TypeId => DocumentTypeId;
}
