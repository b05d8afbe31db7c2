/*
 * A query carrying a text and its TextType, the same pair DeclensionCorrectionViewDTO stores.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetDeclensionProposalQueryViewDTO : QueryViewDTO
{
	public string Text { get; set; }

	public TextType TextType { get; set; }
}
