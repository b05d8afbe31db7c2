/*
 * Builds a comparison between a document and its diff snapshot for the current user's holders.
 * Attachments are split into removed, added and shared-by-file-name entries, the deadline is
 * marked as changed or unchanged, and the text is diffed and then passed through the
 * linked-document formatter. The handler only runs when such a snapshot exists, and the result is
 * written into the query draft.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO.Diff;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;

namespace Demands.Application.View.QueryHandlers
{
    public class DocumentDiffQueryViewHandler : DocumentQueryViewHandler<DocumentDiffQueryViewDTO>
    {
        private readonly
            ITextDiffService
            _textDiff;

        private readonly
            IFileDiffGenerator
            _fileDiff;

        private readonly
            IDocumentTextFormatter
            _textFormatter;

        /// <summary>
        /// A null snapshot leaves nothing to compare against, so the query is refused.
        /// </summary>
        protected override bool CanExecute(Document document, Profile profile)
        {
            return document.GetDiffSnapshot(UserService.GetHolders()) is not null;
        }

        protected override void FillDraft(
            DocumentDiffQueryViewDTO draft, 
            Document document, 
            Profile profile
            )
        {
            // The snapshot is looked up again with the same holders that CanExecute checked.
            var snapshot = document.GetDiffSnapshot(UserService.GetHolders());
            draft.Diff = CreateDocumentDiffViewDTO(document, snapshot);
        }

        private DocumentDiffViewDTO CreateDocumentDiffViewDTO(Document document, DocumentDiffSnapshot snapshot)
        {
            var attachmentsDiffs = new List<AttachmentDiffViewDTO>();

            // Attachments are matched only by file name, so a file renamed between versions shows
            // up as one removed entry and one added entry. The list holds removed entries first,
            // then added entries, then the ones present in both.
            snapshot
                .Attachments
                .ExceptBy(document.Attachments, x => x.FileName)
                .Select(_fileDiff.CreateRemovedAttachmentDiffDTO)
                .ForEach(x => attachmentsDiffs.Add(x));
            
            document
                .Attachments
                .ExceptBy(snapshot.Attachments, x => x.FileName)
                .Select(_fileDiff.CreateAddedAttachmentDiffDTO)
                .ForEach(x => attachmentsDiffs.Add(x));

            // Every current attachment whose file name also exists in the snapshot is paired with
            // the first snapshot attachment of that name and passed to the generator, whether or
            // not its content differs.
            document
                .Attachments
                .Select(x => new { 
                    NewOne = x, 
                    OldOne = snapshot.Attachments.FirstOrDefault(y => x.FileName == y.FileName) 
                })
                .Where(x => x.OldOne != null)
                .Select(x => _fileDiff.CreateChangedAttachmentDiffDTO(x.OldOne, x.NewOne))
                .ForEach(x => attachmentsDiffs.Add(x));

            // Changed takes the current deadline first and the snapshot deadline second.
            var deadlineDiff =
                snapshot.Deadline == document.Deadline
                    ? Diff.Unchanged(snapshot.Deadline)
                    : Diff.Changed(document.Deadline, snapshot.Deadline);

            // The text is diffed from the snapshot to the current version, and references are
            // turned into links only afterwards, on the diff output.
            var text = _textDiff.Diff(snapshot.Text, document.Text);
            text = _textFormatter.FormatLinkedDocuments(text, document.GetReferences(), document.Id);

            return new DocumentDiffViewDTO
            {
                Text = text,
                Deadline = deadlineDiff,
                Attachments = attachmentsDiffs
            };
        }

        public DocumentDiffQueryViewHandler(
            IDocumentService documentService,
            IUserService userService,
            ITextDiffService textDiff, 
            IFileDiffGenerator fileDiff,
            IDocumentTextFormatter textFormatter
            ) 
            : base(documentService, userService)
        {
            _textDiff = textDiff;
            _fileDiff = fileDiff;
            _textFormatter = textFormatter;
        }
    }
}
