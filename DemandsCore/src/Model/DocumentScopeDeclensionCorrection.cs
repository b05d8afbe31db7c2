namespace Demands.Core.Model;

/// <summary>
/// A declension correction that applies within one document only, e.g. a contractor's name as it
/// must be declined in that document.
/// </summary>
public class DocumentScopeDeclensionCorrection
{
    public TextType TextType { get; set; }
    public string Nominative { get; set; }
    public string Genitive { get; set; }
    public string Dative { get; set; }
    public string Accusative { get; set; }
    public string Instrumental { get; set; }
    public string Prepositional { get; set; }
}
