/*
 * Whether an EntityChange adds, updates or removes its data object's record.
 */
namespace Demands.Core.Data.DTO.Changes;

public enum ChangeType
{
    Add,
    Update,
    Remove
}
