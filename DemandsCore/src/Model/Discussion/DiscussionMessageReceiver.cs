using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Discussion;

/// <summary>One addressee of a discussion message: everyone, an employee, an org unit or the sender himself.</summary>
public class DiscussionMessageReceiver : Entity
{
    public DiscussionMessageReceiverType Type { get; set; }

    /// <summary>Set for <see cref="DiscussionMessageReceiverType.Employee"/> and <see cref="DiscussionMessageReceiverType.Myself"/>.</summary>
    public Employee Employee { get; set; }

    /// <summary>Set for <see cref="DiscussionMessageReceiverType.OrgUnit"/>.</summary>
    public OrgUnit OrgUnit { get; set; }

    public static DiscussionMessageReceiver All() => new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.All };

    public static DiscussionMessageReceiver FromEmployee(Employee employee) => new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.Employee, Employee = employee };

    public static DiscussionMessageReceiver FromOrgUnit(OrgUnit orgUnit) => new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.OrgUnit, OrgUnit = orgUnit };

    public static DiscussionMessageReceiver Myself(Employee employee) => new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.Myself, Employee = employee };

    /// <summary>The id of the addressed employee or org unit; null for everyone.</summary>
    public Guid? GetReceiverId() => Type switch
    {
        DiscussionMessageReceiverType.Employee or DiscussionMessageReceiverType.Myself => Employee?.Id,
        DiscussionMessageReceiverType.OrgUnit => OrgUnit?.Id,
        _ => null
    };

    public override string ToString() => $"{Type} {GetReceiverId()}";
}
