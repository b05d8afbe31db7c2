namespace Demands.Core.Model;

/// <summary>Empowerment progress of a member of a document's empowerment slots.</summary>
public enum EmpowermentProgress
{
    /// <summary>Waiting for the empowerment to be signed.</summary>
    None = 0,
    Reconciling = None,
    OnProgress = None,
    /// <summary>Signed.</summary>
    Passed = 1,
    Reconciled = Passed,
    Done = Passed
}
