/*
 * A document's card as the public API carries it: number, title, text, state, dates, the author's
 * appointment, the type, files, relations, security classification and custom fields as
 * name-to-value pairs. Every collection starts empty, so readers need no null checks unless a
 * caller assigns null.
 */
using Demands.Core.Model;
using Demands.DTO.Employee;

namespace Demands.DTO.DocumentDetails;

public class DocumentApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DocumentState State { get; set; }

    public DateTime? Deadline { get; set; }

    public DateTime CreateDate { get; set; }

    public AppointmentApiDTO Author { get; set; }

    public DocumentTypeApiDTO DocumentType { get; set; }

    public List<AttachmentApiDTO> Attachments { get; set; } = new();

    public List<DocumentRelationApiDTO> Relations { get; set; } = new();

    /// <summary>The receivers' org units, grouped for display.</summary>
    public List<string> ReceiversOrgUnits { get; set; } = new();

    public SecurityClassification SecurityClassification { get; set; }

    public string SecurityClassificationNumber { get; set; }

    public Dictionary<string, object> CustomFields { get; set; } = new();
}
