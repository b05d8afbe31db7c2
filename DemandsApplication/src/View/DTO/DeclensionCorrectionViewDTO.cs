/*
 * Holds one text, found by Id and classed by TextType, in six string forms, one for each Russian
 * grammatical case from nominative to prepositional.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO;

public class DeclensionCorrectionViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public TextType TextType { get; set; }

	public string Nominative { get; set; }

	public string Genitive { get; set; }

	public string Dative { get; set; }

	public string Accusative { get; set; }

	public string Instrumental { get; set; }

	public string Prepositional { get; set; }
}
