using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Documents;

/// <summary>A template from which a new document is created and registered on a schedule, on behalf of its author.</summary>
public class PeriodicDocument
{
    public Guid Id { get; set; }

    public Profile AuthorProfile { get; set; }

    public DocumentBlueprint Blueprint { get; set; }

    public PeriodicDocumentSchedule Schedule { get; set; }

    public bool IsDeleted { get; set; }

    /// <summary>Scheduled time of the last created document; null before the first one.</summary>
    public DateTime? LastCreateTime { get; set; }
}
