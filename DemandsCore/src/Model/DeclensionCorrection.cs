namespace Demands.Core.Model;

/// <summary>
/// A manual fix of a text's forms in the six grammatical cases. The nominative form is the key the
/// correction is found by, within its <see cref="TextType"/>.
/// </summary>
public class DeclensionCorrection
{
    public Guid Id { get; set; }
    public TextType TextType { get; set; }
    public string Nominative { get; set; }
    public string Genitive { get; set; }
    public string Dative { get; set; }
    public string Accusative { get; set; }
    public string Instrumental { get; set; }
    public string Prepositional { get; set; }

    /// <summary>
    /// Removes leading and trailing white space from every form, so stored and looked-up keys match.
    /// </summary>
    public void Trim()
    {
        Nominative = Nominative?.Trim();
        Genitive = Genitive?.Trim();
        Dative = Dative?.Trim();
        Accusative = Accusative?.Trim();
        Instrumental = Instrumental?.Trim();
        Prepositional = Prepositional?.Trim();
    }
}
