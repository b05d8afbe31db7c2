// Stand-in for Cyriren.SearchEngine: the shape of an indexed document: its id, its holders and its
// tokens (declared directly or brought in by components). Build runs once, when the index is declared.
namespace Cyriren.SearchEngine;

internal interface IDocumentShape
{
    void EnsureBuilt();
    IndexedDocument Convert(object document);
    ITokenDefinition GetToken(string name);
}

public abstract class DocumentDefinition<T> : IDocumentShape
{
    private readonly object _sync = new();
    private Func<T, Guid> _id;
    private Func<T, IEnumerable<Guid>> _holders;
    private List<TokenDefinition<T>> _tokens;
    private Dictionary<string, TokenInfo> _infos;

    public abstract void Build(IDocumentDefinitionBuilder<T> builder);

    internal void Compile(Func<T, Guid> id, Func<T, IEnumerable<Guid>> holders, IEnumerable<TokenDefinition<T>> tokens)
    {
        _id = id ?? throw new InvalidOperationException($"{GetType().Name} declares no document id.");
        _holders = holders;
        _tokens = tokens.ToList();
        _infos = new Dictionary<string, TokenInfo>(StringComparer.Ordinal);
        foreach (var token in _tokens)
        {
            _infos.TryAdd(token.Name, token.Info);
        }
    }

    void IDocumentShape.EnsureBuilt()
    {
        lock (_sync)
        {
            if (_tokens != null) return;
            var builder = new DocumentDefinitionBuilder<T>();
            Build(builder);
            if (_tokens == null)
            {
                builder.Build(this);
            }
        }
    }

    IndexedDocument IDocumentShape.Convert(object document)
    {
        ((IDocumentShape)this).EnsureBuilt();
        if (document is not T typed)
        {
            throw new ArgumentException($"Index documents are {typeof(T).Name}, not {document?.GetType().Name ?? "null"}.", nameof(document));
        }

        var holders = _holders?.Invoke(typed)?.Distinct().ToArray();
        var tokens = _tokens.SelectMany(x => x.Extract(typed)).ToList();
        return new IndexedDocument(_id(typed), holders, tokens);
    }

    ITokenDefinition IDocumentShape.GetToken(string name)
    {
        ((IDocumentShape)this).EnsureBuilt();
        return _infos.TryGetValue(name, out var info) ? info : null;
    }
}

public interface IDocumentDefinitionBuilder<T> : ITokenDefinitionsBuilder<T>
{
    IDocumentDefinitionBuilder<T> Id(Func<T, Guid> selector);

    /// <summary>Who may find the document; without holders everyone may.</summary>
    IDocumentDefinitionBuilder<T> Holders(Func<T, IEnumerable<Guid>> selector);

    IDocumentDefinitionBuilder<T> Component<TPart>(ComponentDefinition<T, TPart> component);

    IDocumentDefinitionBuilder<T> Tokens(IEnumerable<TokenDefinition<T>> tokens);

    void Build(DocumentDefinition<T> definition);
}

internal sealed class DocumentDefinitionBuilder<T> : IDocumentDefinitionBuilder<T>
{
    private readonly List<Func<IEnumerable<TokenDefinition<T>>>> _tokens = new();
    private Func<T, Guid> _id;
    private Func<T, IEnumerable<Guid>> _holders;

    public IDocumentDefinitionBuilder<T> Id(Func<T, Guid> selector)
    {
        _id = selector;
        return this;
    }

    public IDocumentDefinitionBuilder<T> Holders(Func<T, IEnumerable<Guid>> selector)
    {
        _holders = selector;
        return this;
    }

    public IDocumentDefinitionBuilder<T> Component<TPart>(ComponentDefinition<T, TPart> component)
    {
        var tokens = component.Compile();
        _tokens.Add(() => tokens);
        return this;
    }

    public IDocumentDefinitionBuilder<T> Tokens(IEnumerable<TokenDefinition<T>> tokens)
    {
        var list = tokens?.ToList() ?? new List<TokenDefinition<T>>();
        _tokens.Add(() => list);
        return this;
    }

    /// <summary>Tokens declared on the document builder itself are read when Build runs, after their chains are complete.</summary>
    public ITokenValuesBuilder<T> Token(string name, string displayName = null) => Register(new TokenValuesBuilder<T>(name, displayName, false));

    public ITokenValuesBuilder<T> TextToken(string name, string displayName = null) => Register(new TokenValuesBuilder<T>(name, displayName, true));

    private ITokenValuesBuilder<T> Register(TokenValuesBuilder<T> builder)
    {
        _tokens.Add(() => new[] { builder.BuildDefinition() });
        return builder;
    }

    public void Build(DocumentDefinition<T> definition) =>
        definition.Compile(_id, _holders, _tokens.SelectMany(x => x()));
}
