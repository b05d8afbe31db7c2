using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model;

/// <summary>Short description of a document: enough to show and link it without loading it.</summary>
public class DocumentInfo
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public DocumentNumber Number { get; set; }

    public DocumentType Type { get; set; }

    public Dictionary<string, object> CustomFields { get; set; } = new();

    public override string ToString() => $"{Type?.ShortName} {Number}".Trim();
}
