/*
 * A document type described by name and category, keyed by the inherited Id.
 */
namespace Demands.Storage.Model
{
    public class DocumentTypeRecord : Record
    {
        public string Name { get; set; }
        public string Category { get; set; }
    }
}
