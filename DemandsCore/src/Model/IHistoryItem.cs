using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

/// <summary>An entry of a document's history: something a profile did with the document at a time.</summary>
public interface IHistoryItem
{
    Profile Profile { get; }

    DateTime Time { get; }
}
