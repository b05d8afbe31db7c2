namespace Demands.Core;

/// <summary>
/// What a background job (or a start-up task) runs with: its id, its service scope and per-job items.
/// </summary>
public class JobContext
{
    public string JobId { get; set; }

    public IServiceProvider ServiceProvider { get; set; }

    public IDictionary<object, object> Items { get; } = new Dictionary<object, object>();
}
