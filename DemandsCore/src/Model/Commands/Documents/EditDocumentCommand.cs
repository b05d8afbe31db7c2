namespace Demands.Core.Model.Commands.Documents;

/// <summary>Saves changes of a document's card.</summary>
public class EditDocumentCommand : EditBaseDocumentCommand
{
    /// <summary>
    /// The request the document answers, when the editor names one; the edit itself does not link
    /// it: a <see cref="SetRequestDocumentCommand"/> run after the edit does.
    /// </summary>
    public DocumentInfo Request { get; set; }
}
