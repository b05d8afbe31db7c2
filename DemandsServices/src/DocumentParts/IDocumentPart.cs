/*
 * Empty marker interfaces with no members; the generic one only adds a type parameter.
 */
namespace Demands.Services.DocumentParts;

public interface IDocumentPart
{
}

public interface IDocumentPart<T> : IDocumentPart
{
}
