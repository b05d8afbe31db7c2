/*
 * Swagger schema filter that rebuilds each schema's property map with camel-cased keys; keys that
 * collide after casing make ToDictionary throw.
 */
using Demands.Core;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Linq;

namespace Demands.Web.Common
{
    public class SwaggerCamelCasingPropertiesFilter : ISchemaFilter
    {
        public void Apply(OpenApiSchema model, SchemaFilterContext context)
        {
            model.Properties = model.Properties.ToDictionary(d => d.Key.ToCamelCase(), d => d.Value);
        }
    }
}
