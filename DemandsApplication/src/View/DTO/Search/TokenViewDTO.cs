using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO.Search;

public class TokenViewDTO : ViewDTO, IToken
{
	public string Id { get; set; }

	public string Text { get; set; }

	public bool IsNegative { get; set; }

	public TokenDefinitionViewDTO Definition { get; set; }

	private string _name;
	private string _value;

	/// <summary>The definition name; the definition's when not given on its own.</summary>
	public string Name
	{
		get => _name ?? Definition?.Name;
		set => _name = value;
	}

	/// <summary>
	/// The token as a saved search sends it back (<see cref="Token.Value"/>): made from Id, IsNegative
	/// and Text when Id is given, else as given.
	/// </summary>
	public string Value
	{
		get => Id != null ? Token.FormatValue(((IToken)this).Id, IsNegative, Text) : _value;
		set => _value = value;
	}

	long IToken.Id => long.TryParse(Id ?? Value, out var id) ? id : 0;

	string IToken.Definition => Name;
}
