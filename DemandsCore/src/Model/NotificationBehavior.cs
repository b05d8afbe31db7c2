namespace Demands.Core.Model;

/// <summary>
/// Which notifications an employee wants to get.
/// </summary>
public enum NotificationBehavior
{
    /// <summary>Every notification.</summary>
    All,

    /// <summary>Only notifications that need the employee's action.</summary>
    Important,

    /// <summary>No notifications.</summary>
    None,
}
