using Demands.Core.Model.Commands;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

/// <summary>A document command that ran, with the profile that ran it and when.</summary>
public class DocumentHistoryItem : IHistoryItem
{
    public DocumentHistoryItem()
    {
        Id = Guid.NewGuid();
    }

    public Guid Id { get; set; }

    public Profile Profile { get; set; }

    public DocumentCommand Command { get; set; }

    public DateTime Date { get; set; }

    public DateTime Time => Date;

    public override string ToString() => $"{Date:g} {Command?.GetType().Name}";
}
