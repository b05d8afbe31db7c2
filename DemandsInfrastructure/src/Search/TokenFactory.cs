/*
 * Builds search tokens by turning a typed value into a value id through the search engine's
 * GenerateValueId and pairing it with a definition, a negation flag and display text. Free text
 * becomes one or two text tokens: the trimmed term and, for longer terms, its romanized form. Two
 * fixed document-type tokens are built once in the constructor from literal labels and then
 * exposed as properties.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Services.LanguageUtils;
using Demands.Services.Search;

namespace Demands.Infrastructure.Search;

public class TokenFactory : ITokenFactory
{
    /// <summary>
    /// Built from a fixed label, which serves as both its hashed value and its display text.
    /// </summary>
    public Token OrdersAndDirectivesToken { get; }
    public Token SubstitutionOrdersAndDirectivesToken { get; }

    private readonly TokenDefinitionProvider _tokenDefinitions;
    private readonly IRomanizer _romanizer;

    /// <summary>
    /// Overload for a nullable enum value; the nullable value itself is handed to GenerateValueId.
    /// </summary>
    public Token Create<T>(
        TokenDefinition definition,
        T? value,
        bool isNegative,
        string? text
    )
        where T : struct, Enum =>
        new(Cyriren.SearchEngine.SearchEngine.GenerateValueId(value), definition, isNegative, text);

    public Token Create<T>(
        TokenDefinition definition,
        T value,
        bool isNegative = false,
        string? text = null
    )
        where T : struct, Enum =>
        new(Cyriren.SearchEngine.SearchEngine.GenerateValueId<T>(value), definition, isNegative, text);

    public Token Create(
        TokenDefinition definition,
        string value,
        bool isNegative,
        string? text
    ) =>
        new(Cyriren.SearchEngine.SearchEngine.GenerateValueId(value), definition, isNegative, text);

    public Token Create(
        TokenDefinition definition,
        Guid? value,
        bool isNegative,
        string? text
    ) =>
        new(Cyriren.SearchEngine.SearchEngine.GenerateValueId(value), definition, isNegative, text);

    public Token Create(
        TokenDefinition definition,
        DateTime value,
        bool isNegative = false,
        string? text = null
    ) =>
        new(Cyriren.SearchEngine.SearchEngine.GenerateValueId(value), definition, isNegative, text);

    /// <summary>
    /// A null, empty or whitespace-only term gives an empty list. A term of up to 3 characters
    /// gives only the plain token. A longer term whose romanization differs gives two tokens, with
    /// the romanized one first.
    /// </summary>
    public List<Token> CreateTextTokens(string term)
    {
        var result = new List<Token>();
        var trimmed = term?.Trim();
        if (trimmed.IsNullOrEmpty())
        {
            return result;
        }

        // The romanized variant is added only when it differs, so an already-romanized term does
        // not produce a duplicate token.
        if (trimmed.Length > 3)
        {
            var rt = _romanizer.Romanize(trimmed);
            if (trimmed != rt)
            {
                var romanized = new Token(
                    Cyriren.SearchEngine.SearchEngine.GenerateValueId(rt),
                    _tokenDefinitions.Text,
                    false,
                    rt
                );
                result.Add(romanized);
            }
        }

        // The trimmed original is always added last, whether or not a romanized token came before
        // it.
        var token = new Token(
            Cyriren.SearchEngine.SearchEngine.GenerateValueId(trimmed),
            _tokenDefinitions.Text,
            false,
            trimmed
        );
        result.Add(token);
        return result;
    }

    public TokenFactory(TokenDefinitionProvider tokenDefinitions, IRomanizer romanizer)
    {
        _tokenDefinitions = tokenDefinitions;
        _romanizer = romanizer;
        // Value id and display text come from the same literal, so the token matches documents
        // indexed with that exact document-type label.
        OrdersAndDirectivesToken = new Token(
            Cyriren.SearchEngine.SearchEngine.GenerateValueId("Приказы и распоряжения"),
            tokenDefinitions.DocumentType,
            false,
            "Приказы и распоряжения"
        );
        SubstitutionOrdersAndDirectivesToken = new Token(
            Cyriren.SearchEngine.SearchEngine.GenerateValueId(
                "Приказы и распоряжения о замещении отсутствующего работника"
            ),
            tokenDefinitions.DocumentType,
            false,
            "Приказы и распоряжения о замещении отсутствующего работника"
        );
    }
}
