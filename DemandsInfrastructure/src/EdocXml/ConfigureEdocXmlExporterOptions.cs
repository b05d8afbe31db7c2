/*
 * Registers an options configurer that leaves EdocXmlExporterOptions unchanged, with Configure
 * left for subclasses to override.
 */
using Microsoft.Extensions.Options;

namespace Demands.Infrastructure.EdocXml;

public class ConfigureEdocXmlExporterOptions : IConfigureOptions<EdocXmlExporterOptions>
{
	public virtual void Configure(EdocXmlExporterOptions options) { }
}
