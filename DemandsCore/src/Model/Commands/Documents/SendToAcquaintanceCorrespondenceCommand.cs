namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends a correspondence document for acquaintance. Callers only name this command (history icons); its fields are the document type's.</summary>
public class SendToAcquaintanceCorrespondenceCommand : DocumentCommand
{
}
