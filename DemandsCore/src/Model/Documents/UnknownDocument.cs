namespace Demands.Core.Model.Documents;

/// <summary>
/// Model of documents whose type is not (or no longer) known to the server; such documents can be
/// loaded and listed, but not created.
/// </summary>
public class UnknownDocument : Document
{
}
