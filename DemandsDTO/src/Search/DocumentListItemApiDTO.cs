/*
 * A compact row of a document list. Unlike the DocumentState enum of the full card, its State is
 * plain text, and it carries a count of unread discussion messages.
 */
using Demands.DTO.Employee;

namespace Demands.DTO.Search;

/// <summary>
/// A document in a list or search result.
/// </summary>
public class DocumentListItemApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public DateTime Date { get; set; }

    public DocumentTypeApiDTO DocumentType { get; set; }

    public string Title { get; set; }

    public string Subtitle { get; set; }

    public string State { get; set; }

    public int UnreadDiscussionMessagesCount { get; set; }

    public EmployeeApiDTO Author { get; set; }
}
