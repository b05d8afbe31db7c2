/*
 * Persists a saved document change into the storage context. It finds or creates the document row,
 * copies top-level fields and a trimmed JSON copy of the document onto it, and adds or removes
 * relation rows by comparing original and changed relations. History items are mapped through
 * AutoMapper and added as new rows. Snapshots are stored in order as canonical JSON, each with a
 * SHA-256 of that JSON and a delta from the one before it. Nothing here calls SaveChanges, so
 * every row is only staged in the context.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Common;
using Demands.Common.Extensions;
using Demands.Common.Json.Canonicalizer;
using Demands.Common.Json.DiffPatch;
using Demands.Common.Json.DiffPatch.Model;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Solo.Toolbox.Extensions;

namespace Demands.Storage.DataServices.Handlers
{
    public class SaveDocumentChangeHandler: GenericChangeHandler<SaveDocumentChange>
    {
        private IJsonSerializer _jsonSerializer;
        private readonly JsonDiffer _jsonDiffer;

        public SaveDocumentChangeHandler(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
            _jsonDiffer = new JsonDiffer();
        }

        protected override void Handle(SaveDocumentChange change, DemandsContext context)
        {
	        var record = GetOrCreate(change, context);
            
	        Map<DocumentDataDTO, DocumentRecord>(change.ChangedDocument, context);
	        Update(change, record, context);

	        foreach (var documentHistoryItem in change.DocumentHistory)
	        {
		        var documentHistoryItemRecord = Map<DocumentHistoryItemDataDTO, DocumentHistoryItemRecord>(documentHistoryItem, context);
                context.DocumentHistoryItems.Add(documentHistoryItemRecord);
	        }

	        // The chain starts from the original document, or from an empty object when there is
	        // none, so a new document's first delta holds its whole content. With original A and
	        // snapshots S1 and S2, the stored deltas are A→S1 and S1→S2.
	        var lastJToken = GetCanonicalJToken(change.OriginalDocument).Item1;
			foreach (var snapshot in change.DocumentSnapshots)
			{
				var (currentJToken, currentEncodedJson) = GetCanonicalJToken(snapshot.DocumentSnapshot);
				var diff = _jsonDiffer.Diff(lastJToken, currentJToken, false);

				var changed = new DocumentSnapshotRecord {
					Id = snapshot.Id, 
					DocumentSnapshotJson = currentEncodedJson,
					DeltaJsonDiff = diff.ToString(),
					SHA256 = currentEncodedJson.ComputeToSHA256(),
				};

				context.DocumentSnapshots.Add(changed);
				// Moving the base forward makes each delta relative to the snapshot just before
				// it, not to the original.
				lastJToken = currentJToken;
			}
        }

        /// <summary>
        /// Serializes the DTO, rewrites it in canonical form and parses that back, so the stored
        /// JSON, its hash and the diff input all come from the same string. A null DTO yields an
        /// empty object and a null string.
        /// </summary>
        private (JToken, string) GetCanonicalJToken(DocumentDataDTO dto)
        {
	        if (dto == null)
	        {
		        return (JObject.Empty, null);
	        }
	        var json = _jsonSerializer.Serialize(dto);
	        var encodedJson = new JsonCanonicalizer(json).GetEncodedString();
	        return (JToken.Parse(encodedJson), encodedJson);
        }


        /// <summary>
        /// A new document gets a fresh tracked row keyed by the change's document id. An existing
        /// one is taken from entities this context already tracks, which skips a query. Otherwise
        /// it is loaded with its corrections and diff snapshots under nolock hints, and the result
        /// is null when no row has that id.
        /// </summary>
        private static DocumentRecord GetOrCreate(SaveDocumentChange change, DemandsContext context)
        {
            if (change.IsNew)
            {
	            var documentRecord = new DocumentRecord { Id = change.DocumentId };
                context.Documents.Add(documentRecord);
                return documentRecord;
            }
            else
            {
                var record = context.Documents.Local.SingleOrDefault(x => x.Id == change.DocumentId);
                if (record != null)
                {
                    return record;
                }
                record = context.Documents.WithHint("nolock")
                    .WithHint("DocumentCorrections", "nolock")
                    .WithHint("DocumentDiffSnapshots", "nolock")
                    .Include(x => x.Corrections)
                    .Include(x => x.DiffSnapshots)
                    .SingleOrDefault(x => x.Id == change.DocumentId);
                return record;
            }
        }

        /// <summary>
        /// Copies the changed document's scalar fields and selected custom fields onto the row,
        /// stores its versions as JSON, then writes the document JSON and reconciles relations.
        /// </summary>
        private void Update(SaveDocumentChange change, DocumentRecord record, DemandsContext context)
        {
	        var changed = change.ChangedDocument;
	        record.CreateDate = changed.CreateDate;
	        record.UpdateDate = changed.UpdateDate;
	        record.Number = changed.Number;
	        record.State = changed.State;
	        record.TypeId = changed.TypeId;
	        record.Title = changed.Title;
	        record.CorrespondenceContractorId = changed.CustomFields.GetGuidOrDefault("contractorId");
	        record.CorrespondenceReferenceNumber = changed.CustomFields.GetString("referenceNumber");
	        record.CorrespondenceReferenceDate = changed.CustomFields.GetDateTime("referenceDate");
	        record.PurchasingId = changed.CustomFields.GetString("purchasingId");
	        record.Versions = _jsonSerializer.Serialize(changed.Versions);
	        SaveDocumentJson(changed, record);
	        UpdateRelations(change, context);
        }

        private void UpdateRelations(SaveDocumentChange change, DemandsContext context)
        {
            var documentId = change.DocumentId;
            // Relations are matched only by Id. A changed relation whose Id is absent from the
            // original becomes a new row, with this document as both target and chain id. With no
            // original document, every relation is added.
            var relationRecordsToAdd = change.ChangedDocument.Relations
                                             .ExceptBy(change.OriginalDocument?.Relations ?? new(), x => x.Id)
                                             .Select(x => new DocumentRelationRecord {
                                                                                         Id = x.Id, Type = x.Type, SourceId = x.Source.Id, TargetId = documentId, ChainId = documentId,
                                                                                     }).ToList();
            context.DocumentRelations.AddRange(relationRecordsToAdd);

            if (change.OriginalDocument == null)
            {
	            return;
            }

            // With original relations r1, r2 and changed relations r2, r3, r3 was added above and
            // r1 is removed here. Only rows targeting this document are deleted.
            var toRemoveIds = change.OriginalDocument.Relations.ExceptBy(change.ChangedDocument.Relations, x => x.Id)
	            .Select(x => x.Id).ToList();
            
            // Skipping the query when nothing was removed avoids a database round trip.
            if (toRemoveIds.Any())
            {
	            var removedRelationRecords = context.DocumentRelations.Where(x => x.TargetId == documentId)
		            .Where(x => toRemoveIds.Contains(x.Id))
		            .ToList();
	            context.DocumentRelations.RemoveRange(removedRelationRecords);
            }
        }

        /// <summary>
        /// History and diff snapshots are swapped for empty lists, and corrections for null, before
        /// serializing, so DocumentJson leaves them out. The originals are put back afterwards
        /// because the same DTO object stays in use by the change.
        /// </summary>
        private void SaveDocumentJson(DocumentDataDTO dataDTO, DocumentRecord record)
        {
            var history = dataDTO.History;
            dataDTO.History = new List<DocumentHistoryItemDataDTO>();

            var snapshots = dataDTO.DiffSnapshots;
            dataDTO.DiffSnapshots = new List<DocumentDiffSnapshotDataDTO>();

            var corrections = dataDTO.Corrections;
            dataDTO.Corrections = null;

            record.DocumentJson = _jsonSerializer.Serialize(dataDTO);

            // return back for compatibility
            dataDTO.History = history;
            dataDTO.DiffSnapshots = snapshots;
            dataDTO.Corrections = corrections;
        }

        /// <summary>
        /// Hands the context to AutoMapper through the Items entry named Context, so mapping
        /// configuration can read it.
        /// </summary>
        private TRecord Map<TDataDTO, TRecord>(TDataDTO dataDTO, DemandsContext context)
        {
            return Mapper.Map<TRecord>(dataDTO, options => {
                                           options.Items["Context"] = context;
                                       });
        }
    }
}
