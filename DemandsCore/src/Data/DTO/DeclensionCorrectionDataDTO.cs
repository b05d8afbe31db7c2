using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

/// <summary>
/// A manual fix of a text in each of the six grammatical cases.
/// </summary>
public class DeclensionCorrectionDataDTO : EntityDataDTO
{
    public TextType TextType { get; set; }
    public string Nominative { get; set; }
    public string Genitive { get; set; }
    public string Dative { get; set; }
    public string Accusative { get; set; }
    public string Instrumental { get; set; }
    public string Prepositional { get; set; }
}
