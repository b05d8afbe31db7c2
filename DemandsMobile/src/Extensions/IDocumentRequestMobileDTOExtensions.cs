/*
 * Deep-copies a request by round-tripping it through Json.NET, so only serialized members carry
 * over.
 */
using Demands.Request;
using Newtonsoft.Json;

namespace Demands.Mobile.Extensions;

public static class IDocumentRequestMobileDTOExtensions
{
    public static TRequest Copy<TRequest>(this TRequest dto)
        where TRequest : IDocumentRequestDTO 
        => JsonConvert.DeserializeObject<TRequest>(JsonConvert.SerializeObject(dto));
}
