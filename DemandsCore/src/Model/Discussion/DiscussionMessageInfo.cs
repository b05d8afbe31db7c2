using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Discussion;

/// <summary>
/// What the document cache and the search index keep of a discussion message: who sent it, to
/// whom, how many attachments it has and which employees have read it.
/// </summary>
public class DiscussionMessageInfo
{
    public DiscussionMessageInfo()
    {
        Receivers = new List<DiscussionMessageReceiver>();
        ReadersEmployees = new List<Employee>();
    }

    public Guid Id { get; set; }

    public Profile SenderProfile { get; set; }

    public int AttachmentsCount { get; set; }

    public List<DiscussionMessageReceiver> Receivers { get; set; }

    public List<Employee> ReadersEmployees { get; set; }

    /// <summary>
    /// Ids of whom the message concerns (the sender's employee and appointment, addressed employees
    /// and org units); null when it is addressed to everyone.
    /// </summary>
    public List<Guid> GetHolders()
    {
        if (!Receivers.Any() || Receivers.Any(x => x.Type == DiscussionMessageReceiverType.All))
            return null;
        var holders = Receivers.Select(x => x.GetReceiverId()).Where(x => x.HasValue).Select(x => x.Value).ToList();
        if (SenderProfile?.RealEmployee != null)
            holders.Add(SenderProfile.RealEmployee.Id);
        if (SenderProfile?.Appointment != null)
            holders.Add(SenderProfile.Appointment.Id);
        return holders.Distinct().ToList();
    }

    /// <summary>Whether the message is addressed to the employee, directly, through one of his org units or to everyone.</summary>
    public bool IsReceiver(Employee employee)
    {
        if (employee == null)
            return false;
        return Receivers.Any(x => x.Type switch
        {
            DiscussionMessageReceiverType.All => true,
            DiscussionMessageReceiverType.Employee or DiscussionMessageReceiverType.Myself => x.Employee?.Id == employee.Id,
            DiscussionMessageReceiverType.OrgUnit => x.OrgUnit != null && employee.Appointments.Any(a => a.IsInOrgUnit(x.OrgUnit.Id)),
            _ => false
        });
    }
}
