using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Attachments;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The author attaches uploaded files to his document. Each file must be in the file storage; its
/// size and hash are taken from there, its name from the command (the stored name when it gives
/// none).
/// </summary>
public class AddAttachmentsDocumentAction : DocumentAction<AddAttachmentsDocumentCommand>
{
    /// <summary>Of the call's scope: the action itself is built once, with its document type.</summary>
    private static IAttachmentService AttachmentService => Core.Service<IAttachmentService>.GetInstance();

    public override bool CanExecute(Document document, Profile profile) =>
        document.State is not (DocumentState.Deleted or DocumentState.Revoked) && DocumentWorkflow.IsAuthor(document, profile);

    protected override async Task ValidateAsync(AddAttachmentsDocumentCommand command)
    {
        foreach (var attachment in command.Attachments)
            Require(await AttachmentService.TryGetAttachment(attachment.Id) != null, $"Файл {attachment.FileName} не загружен");
    }

    protected override async Task ExecuteAsync(AddAttachmentsDocumentCommand command)
    {
        var document = command.Document;
        foreach (var attachment in command.Attachments.Where(x => !document.Attachments.Contains(x)))
        {
            var stored = await AttachmentService.GetAttachment(attachment.Id);
            if (string.IsNullOrEmpty(attachment.FileName))
                attachment.FileName = stored.FileName;
            attachment.FileSize = stored.FileSize;
            attachment.Hash = stored.Hash;
            document.Attachments.Add(attachment);
        }
    }
}
