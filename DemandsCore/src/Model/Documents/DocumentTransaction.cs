namespace Demands.Core.Model.Documents;

/// <summary>
/// Runs work on one document exclusively (no other command on that document runs at the same
/// time); the work returns the document it changed.
/// </summary>
public delegate Task DocumentTransaction(Guid documentId, Func<Task<Document>> transaction);
