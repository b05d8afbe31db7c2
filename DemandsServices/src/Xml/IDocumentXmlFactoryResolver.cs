/*
 * Declares an interface in the XML namespace; it has no members.
 */
namespace Demands.Services.Xml;

public interface IDocumentXmlFactoryResolver
{
}
