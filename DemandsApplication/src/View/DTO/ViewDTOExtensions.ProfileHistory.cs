/*
 * One-way mapping of a profile history item to its view DTO through the shared converter lookup.
 */
using Demands.Application.View.DTO.User;
using Demands.Core.Model;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static ProfileHistoryItemViewDTO ToViewDTO(this ProfileHistoryItem self)
        {
            return ToDTO<ProfileHistoryItem, ProfileHistoryItemViewDTO>(self);
        }
    }
}
