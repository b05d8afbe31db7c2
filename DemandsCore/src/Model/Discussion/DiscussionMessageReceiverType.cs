namespace Demands.Core.Model.Discussion;

/// <summary>
/// Whom a discussion message is addressed to. The extra names are aliases used by different
/// callers for the same kind.
/// </summary>
public enum DiscussionMessageReceiverType
{
    /// <summary>Everyone with access to the document; no receiver id.</summary>
    All = 0,
    Anybody = All,
    Everyone = All,
    Document = All,
    /// <summary>One employee.</summary>
    Employee = 1,
    Personal = Employee,
    /// <summary>An org unit (and its subunits).</summary>
    OrgUnit = 2,
    /// <summary>A note of the sender to himself; the only receiver of its message.</summary>
    Myself = 3,
    SelfAddressed = Myself
}
