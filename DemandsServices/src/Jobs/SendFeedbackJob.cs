using Demands.Common;

namespace Demands.Services.Jobs;

/// <summary>A message from a user to the feedback services.</summary>
public class SendFeedbackJob : Job
{
    public SendFeedbackJob(string text, Guid initiatorId)
    {
        Text = text;
        EmployeeId = initiatorId;
        Time = SystemTime.Now;
    }

    /// <summary>The employee who sent the message.</summary>
    public Guid EmployeeId { get; }

    public string Text { get; }

    public DateTime Time { get; }
}
