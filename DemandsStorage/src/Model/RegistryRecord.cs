/*
 * A named registry with a description, whose retroactive registration strategy and number
 * components are both stored as JSON text.
 */
namespace Demands.Storage.Model
{
    public class RegistryRecord : Record
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string RetroactiveRegistrationStrategyJson { get; set; }
        public string NumberComponentsJson { get; set; }
    }
}
