using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Data.Extensions.DTOConverterExtensions;

/// <summary>
/// The profile feed conversion for code that imports only this namespace; the same as
/// <see cref="DataDTOConverterExtensions.FromDataDTO(ProfileHistoryItemDataDTO)"/>.
/// </summary>
public static class ProfileHistoryItemDataDTOExtensions
{
    public static ProfileHistoryItem FromDataDTO(this ProfileHistoryItemDataDTO self)
        => DataDTOConverterExtensions.FromDataDTO(self);
}
