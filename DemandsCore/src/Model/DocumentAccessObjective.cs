namespace Demands.Core.Model;

/// <summary>
/// Why access to a document was given. The second group of names are the same objectives as the
/// mobile app names them.
/// </summary>
public enum DocumentAccessObjective
{
    SendToApprovement,
    Deliver,
    Acquainting,
    Performing,
    Coordinating,
    Pre_approvement,
    Response,
    ObservePerforming,
    ValidatePerforming,

    Agreement = SendToApprovement,
    View = Deliver,
    Review = Acquainting,
    Execution = Performing,
    Responsible = Coordinating,
    PreAgreement = Pre_approvement,
    ChiefView = Response,
    ResolutionControl = ObservePerforming,
    ResolutionParameticRights = ValidatePerforming,
}
