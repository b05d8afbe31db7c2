/*
 * A document type's configuration as JSON, with its last update time.
 */
namespace Demands.Storage.Model
{
    public class DocumentTypeConfigurationRecord : Record
    {
        public DateTime UpdateTime { get; set; }
        public string ValueJson { get; set; } = null!;
    }
}
