/*
 * Exposes the Public registry converter under this namespace, adding no mobile conversion.
 */
using Demands.Core.Model.Registries;

namespace Demands.Core.Converters.DocumentFields
{
    public class RegistryDocumentFieldConverter : Public.DocumentFields.RegistryDocumentFieldConverter
    {
        public RegistryDocumentFieldConverter()
        {
        }
    }
}
