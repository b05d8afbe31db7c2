/*
 * Sets the base OnlyConvertToDTO flag for discussion messages and adds no member rules of its own.
 */
using Demands.Core.Model.Discussion;
using Demands.DTO.Discussion;

namespace Demands.Core.Converters.PublicApi;

public class DiscussionMessageApiDTOConverter : AutomapperApiDTOConverter<DiscussionMessage, DiscussionMessageApiDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
