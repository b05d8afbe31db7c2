/*
 * Settings for document patching: source patching is on by default, and the list of document type
 * ids starts empty.
 */
using Solo.Toolbox.Configurations;

namespace Demands.Storage.Patches
{
    public class DocumentPatchConfiguration : ICustomConfiguration
    {
        public bool EnableSourcePatching { get; set; } = true;
        public List<Guid> DocumentTypeIds { get; set; } = new();
    }
}
