using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Storage.Patches
{
    /// <summary>
    /// Base of the dated migration patches of stored documents of <typeparamref name="TDocument"/>
    /// (and the types derived from it). A patch that ran records its date as the document's version
    /// under <see cref="TypeId"/>, so the provider neither runs it again nor any older patch of the
    /// same group, and saves the document because its versions changed.
    /// </summary>
    public abstract class DocumentMigrationPatch<TDocument> : IDocumentMigrationPatch where TDocument : Document
    {
        /// <summary>Version key of the patches that are not tied to one document type.</summary>
        private static readonly Guid CommonTypeId = new("5d0c4a7e-2f86-4b1a-9c3e-7a1b2d3e4f60");

        public abstract DateOnly PatchDate { get; }

        /// <summary>Whether the patch runs only after its prepatch ran on the raw data of the same load.</summary>
        public virtual bool IsPrepatchRequired => false;

        public Type Type => typeof(TDocument);

        /// <summary>The group the patch's date is kept under in the document's versions.</summary>
        public virtual Guid TypeId => CommonTypeId;

        public Task ApplyAsync(Document document, DocumentDataDTO dto)
        {
            ApplyPatch((TDocument)document, dto);
            document.Versions[TypeId] = PatchDate;
            return Task.CompletedTask;
        }

        public virtual bool CanApply(Document document, DocumentDataDTO dto) => document is TDocument;

        public virtual void ApplyPrepatch(DocumentDataDTO dataDTO)
        {
        }

        public virtual bool CanApplyPrepatch(DocumentDataDTO dataDTO) => IsPrepatchRequired && dataDTO != null;

        protected abstract void ApplyPatch(TDocument document, DocumentDataDTO dto);
    }

    /// <summary>A migration patch of stored documents of every type.</summary>
    public abstract class DocumentMigrationPatch : DocumentMigrationPatch<Document>
    {
    }
}
