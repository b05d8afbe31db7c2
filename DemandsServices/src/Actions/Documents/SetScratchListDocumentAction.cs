using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// An employee saves his handwritten marks on the document (from the tablet) as his scratch list:
/// the list of the command's id is made, or its marks replaced while it is his and unpublished. A
/// mark with an attachment is drawn on that attachment, one without on the document itself.
/// </summary>
public class SetScratchListDocumentAction : DocumentAction<SetScratchListDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        profile?.RealEmployee != null && document.State != DocumentState.Deleted;

    protected override void Validate(SetScratchListDocumentCommand command)
    {
        var list = command.Document.Scratches.FirstOrDefault(x => x.Id == command.ListId);
        Require(list == null || (list.Author == command.Profile.RealEmployee && !list.IsPublished), "Лист замарок изменить нельзя");
        Require(command.Scratches.All(x => x.AttachmentId == null || command.Document.GetAttachment(x.AttachmentId.Value) != null),
            "Вложение не найдено");
    }

    protected override void Execute(SetScratchListDocumentCommand command)
    {
        var document = command.Document;
        var list = document.Scratches.FirstOrDefault(x => x.Id == command.ListId);
        if (list == null)
        {
            list = new ScratchList { Id = command.ListId, Author = command.Profile.RealEmployee, CreateTime = SystemTime.Now };
            document.Scratches.Add(list);
        }

        list.Scratches = command.Scratches.Select(x => new Scratch
        {
            Id = x.Id,
            Target = x.AttachmentId == null ? ScratchTarget.Resolution : ScratchTarget.Attachment,
            Attachment = x.AttachmentId == null ? null : document.GetAttachment(x.AttachmentId.Value)
        }).ToList();
    }
}
