/*
 * Base class that gives storage records a Guid Id property.
 */
namespace Demands.Storage.Model
{
    public abstract class Record
    {
        public Guid Id { get; set; }
    }
}
