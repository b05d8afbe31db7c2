using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.DocumentTypes;

/// <summary>Whom a discussion message of a document of this type may be addressed to.</summary>
public enum DiscussionMessageReceiverScope
{
    /// <summary>Only the document's participants (author, signers, implementors, readers).</summary>
    [Display(Name = "Участники документа")] DocumentParticipants,
    /// <summary>Any employee of the organization.</summary>
    [Display(Name = "Все сотрудники")] Organization
}
