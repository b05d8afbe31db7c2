// Stand-in for Cyriren.SearchEngine: a reusable part of a document definition: tokens read from a
// part of the document (TPart) that a selector picks out of the whole (TDocument).
namespace Cyriren.SearchEngine;

public abstract class ComponentDefinition<TDocument, TPart>
{
    private List<TokenDefinition<TDocument>> _tokens;

    public abstract void Build(IComponentDefinitionBuilder<TDocument, TPart> builder);

    internal void Compile(IEnumerable<TokenDefinition<TDocument>> tokens) => _tokens = tokens.ToList();

    internal IReadOnlyList<TokenDefinition<TDocument>> Compile()
    {
        if (_tokens == null)
        {
            var builder = new ComponentDefinitionBuilder<TDocument, TPart>();
            Build(builder);
            if (_tokens == null)
            {
                builder.Build(this);
            }
        }

        return _tokens;
    }
}

public interface IComponentDefinitionBuilder<TDocument, TPart>
{
    IComponentDefinitionBuilder<TDocument, TPart> Get(Func<TDocument, TPart> selector);

    IComponentDefinitionBuilder<TDocument, TPart> Tokens(
        Func<ITokenDefinitionsBuilder<TPart>, IEnumerable<ITokenDefinitionBuilder<TPart>>> tokens);

    void Build(ComponentDefinition<TDocument, TPart> component);
}

internal sealed class ComponentDefinitionBuilder<TDocument, TPart> : IComponentDefinitionBuilder<TDocument, TPart>
{
    private Func<TDocument, TPart> _selector;
    private readonly List<Func<ITokenDefinitionsBuilder<TPart>, IEnumerable<ITokenDefinitionBuilder<TPart>>>> _tokens = new();

    public IComponentDefinitionBuilder<TDocument, TPart> Get(Func<TDocument, TPart> selector)
    {
        _selector = selector;
        return this;
    }

    public IComponentDefinitionBuilder<TDocument, TPart> Tokens(
        Func<ITokenDefinitionsBuilder<TPart>, IEnumerable<ITokenDefinitionBuilder<TPart>>> tokens)
    {
        _tokens.Add(tokens);
        return this;
    }

    /// <summary>Without Get the document itself must be the part.</summary>
    public void Build(ComponentDefinition<TDocument, TPart> component)
    {
        var selector = _selector ?? (document => document is TPart part ? part : default);
        var builder = new TokenDefinitionsBuilder<TPart>();
        var tokens = _tokens
            .SelectMany(x => x(builder))
            .Select(x => x.BuildDefinition().Lift(selector))
            .ToList();
        component.Compile(tokens);
    }
}
