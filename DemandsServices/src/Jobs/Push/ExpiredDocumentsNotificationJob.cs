namespace Demands.Services.Jobs.Push;

/// <summary>Daily notification of the receiver's overdue documents.</summary>
public class ExpiredDocumentsNotificationJob : NotificationJob
{
    public override string Type => "ExpiredDocuments";
}
