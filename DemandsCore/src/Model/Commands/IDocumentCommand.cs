using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands;

/// <summary>A request to change one document, made by a profile.</summary>
public interface IDocumentCommand
{
    Guid Id { get; }

    Document Document { get; set; }

    /// <summary>Who runs the command; the current user's profile when left empty.</summary>
    Profile Profile { get; set; }

    /// <summary>Set when the command runs under an empowerment, on the granter's behalf.</summary>
    DocumentCommandDelegation CommandDelegation { get; set; }
}
