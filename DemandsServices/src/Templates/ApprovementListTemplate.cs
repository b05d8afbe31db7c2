using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>Base of the approval sheets of documents of <typeparamref name="TDocument"/>.</summary>
public abstract class ApprovementListTemplate<TDocument> : Template, IApprovementListTemplate where TDocument : Document
{
}
