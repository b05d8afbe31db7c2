namespace Demands.Services;

/// <summary>The stored name of each document command type, and back.</summary>
public interface IDocumentCommandTypeNameResolver
{
    string GetName(Type commandType);

    /// <summary>The command type stored under the name; null for an unknown name.</summary>
    Type GetType(string name);
}
