// Stand-in for Cyriren.SearchEngine: the fluent declaration of an index (name, version, document shape).
namespace Cyriren.SearchEngine;

public sealed class IndexDeclaration
{
    private readonly string _name;
    private int _version = 1;
    private IDocumentShape _document;

    internal IndexDeclaration(string name)
    {
        _name = name ?? throw new ArgumentNullException(nameof(name));
    }

    public IndexDeclaration VersionNumber(int version)
    {
        _version = version;
        return this;
    }

    public IndexDeclaration Document<T>(DocumentDefinition<T> definition)
    {
        _document = definition ?? throw new ArgumentNullException(nameof(definition));
        return this;
    }

    /// <summary>Runs the document definition's Build, so a faulty definition fails here.</summary>
    public IndexDefinition BuildIndexDefinition()
    {
        if (_document == null)
        {
            throw new InvalidOperationException($"Index '{_name}' declares no document.");
        }

        _document.EnsureBuilt();
        return new IndexDefinition(_name, _version, _document);
    }
}

public sealed class IndexDefinition
{
    public string Name { get; }
    public int Version { get; }
    internal IDocumentShape Document { get; }

    internal IndexDefinition(string name, int version, IDocumentShape document)
    {
        Name = name;
        Version = version;
        Document = document;
    }
}
