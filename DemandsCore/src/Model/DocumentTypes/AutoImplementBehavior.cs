namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Whether an implementation slot is marked implemented when responsibles are set: never, always,
/// or at the choice of the one who sets them (Optional).
/// </summary>
public enum AutoImplementBehavior
{
    None,
    Always,
    Optional
}
