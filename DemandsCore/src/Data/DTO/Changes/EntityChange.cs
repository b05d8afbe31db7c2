namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Adds, updates or removes the stored record of one data object.
/// </summary>
public class EntityChange<TDataDTO> : IChange where TDataDTO : EntityDataDTO
{
    public ChangeType Type { get; set; }
    public TDataDTO DataDTO { get; set; }

    public EntityChange()
    {
    }

    public EntityChange(ChangeType type, TDataDTO dataDTO)
    {
        Type = type;
        DataDTO = dataDTO;
    }
}
