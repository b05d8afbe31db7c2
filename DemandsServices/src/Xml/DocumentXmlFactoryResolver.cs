using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

public class DocumentXmlFactoryResolver : IDocumentXmlFactoryResolver
{
    public DocumentXmlFactoryResolver(IEnumerable<IDocumentXmlFactory> factories)
    {
        var groups = factories.GroupBy(x => GetDocumentType(x.GetType()));

        // Any document type served by two factories throws ArgumentException listing their class
        // names.
        var invalidGroup = groups.FirstOrDefault(x => x.Count() != 1);
        
        if (invalidGroup != null)
        {
            throw new ArgumentException($"Ambiguous implementation of {nameof(IDocumentXmlFactory)} found for type {invalidGroup.Key.Name}: {string.Join("; ", invalidGroup.Select(x => x.GetType().Name))}");
        }

        _map = groups.ToDictionary(x => x.Key, x => x.Single());
    }

    /// <summary>
    /// Walks up from the factory's base class to the abstract DocumentXmlFactory&lt;T&gt; it
    /// extends, and returns T as the document type that factory serves.
    /// </summary>
    private Type GetDocumentType(Type factoryType)
    {
        var type = factoryType.BaseType;

        do
        {
            if (type.IsAbstract && type.GetGenericTypeDefinition() == typeof(DocumentXmlFactory<>))
            {
                return type.GetGenericArguments()[0];
            }

            type = type.BaseType;
        } while (type != typeof(object));
        
        throw new Exception("Can't find base DocumentXmlFactory implementation in " + factoryType.Name);
    }

    public IDocumentXmlFactory Resolve(Document document)
    {
        var type = document.GetType();

        if (_map.TryGetValue(type, out var value))
        {
            return value;
        }

        // Falls back to the nearest mapped ancestor. For example, a document of class B deriving
        // from A, with a factory only for A, misses the exact lookup and gets A's factory. The
        // method returns null when no ancestor matches.
        while (type.BaseType != null)
        {
            if (_map.TryGetValue(type.BaseType, out value))
            {
                return value;
            }

            type = type.BaseType;
        }

        return null;
    }

    private readonly Dictionary<Type, IDocumentXmlFactory> _map;
}
