/*
 * Lists the accepted document type codes; ValidTypes builds a new set on every access, holding
 * only Other.
 */
namespace Demands.Infrastructure.EdocXml.Models;

public class DocumentXmlDocumentType
{
    public static HashSet<string> ValidTypes => [Other];

    public const string Other = "12.999";
}
