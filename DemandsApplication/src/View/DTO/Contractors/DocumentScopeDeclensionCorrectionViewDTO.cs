/*
 * Holds one text in six grammatical case forms, from nominative through prepositional, plus a
 * TextType tag from the core model, as a view object for correcting declension.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO.Contractors;

public class DocumentScopeDeclensionCorrectionViewDTO : ViewDTO
{
    public string Nominative { get; set; }
    
    public string Genitive { get; set; }
    
    public string Dative { get; set; }
    
    public string Accusative { get; set; }
    
    public string Instrumental { get; set; }
    
    public string Prepositional { get; set; }
    
    public TextType TextType { get; set; }
}
