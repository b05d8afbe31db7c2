namespace Demands.Services.Jobs.Push;

/// <summary>A notification about one document.</summary>
public interface IDocumentNotification
{
}
