/*
 * Reads documents and their related records through the injected context and returns data DTOs,
 * mostly with "nolock" hints on each query. GetDetails and Get load a document with its
 * corrections and command drafts, then attach history and diff snapshots from separate queries
 * before mapping. GetDetails also gathers tags and discussion messages, and it adds access history
 * and notification settings only for documents whose security classification is not Default. The
 * number, correspondence and batch lookups skip documents in the ToDelete state, except
 * GetIdByNumber, and GetSnapshot reads through a stored procedure.
 */
using AutoMapper.QueryableExtensions;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

/// <summary>
/// Read-only document queries; nothing here calls SaveChanges, so values assigned to loaded
/// entities only shape the in-memory object that is mapped afterwards.
/// </summary>
internal sealed class DocumentDataService : EFDataService, IDocumentDataService
{
    public DocumentDataService(NoTrackingDemandsContext context) : base(context) {}
    
    public async Task<DocumentDetailsDataDTO?> GetDetails(Guid id)
    {
        // Hints are given for the Documents query and separately for the DocumentCorrections and
        // CommandDrafts tables, matching the two Includes.
        var document = Context.Documents
            .WithHint("nolock")
            .WithHint("DocumentCorrections", "nolock")
            .WithHint("CommandDrafts", "nolock")
            .Include(x => x.Corrections)
            .Include(x => x.CommandDrafts)
            .FirstOrDefault(x => x.Id == id);
        // A missing document returns null before any of the follow-up queries run.
        if (document == null) { return null; }

        // History and diff snapshots are loaded by their own queries and assigned onto the entity
        // so that ToDataDTO sees them.
        document.History = Context.DocumentHistoryItems
            .WithHint("nolock")
            .Where(x => x.DocumentId == document.Id)
            .ToList();
        document.DiffSnapshots = Context.DocumentDiffSnapshots
            .WithHint("nolock")
            .Where(x => x.DocumentId == document.Id)
            .ToList();

        // Tags are projected to DTOs in the query itself through the shared mapper configuration.
        var tags = await Context.Tags
            .WithHint("nolock")
            .Where(x => x.DocumentId == id)
            .ProjectTo<TagDataDTO>(Mapper.Config)
            .ToListAsync();

        // Reorders the included drafts in memory by last edit time, oldest first.
        document.CommandDrafts = document.CommandDrafts
            .OrderBy(x => x.LastEditTime)
            .ToList();

        // Messages come newest first; each sender profile Id is built from the sender type, real
        // employee id and appointment id, and reader ids are taken from every readout without
        // removing duplicates.
        var discussionMessages = await Context.DiscussionMessages
            .WithHint("nolock")
            .Where(x => x.Document.Id == id)
            .OrderByDescending(x => x.CreateTime)
            .Select(x => new DiscussionMessageInfoDataDTO
            {
                Id = x.Id,
                SenderProfile = new ProfileDataDTO
                {
                    Id = Core.Model.Profiles.Profile.GenerateId(
                        x.SenderProfileType,
                        x.SenderProfileRealEmployeeId,
                        x.SenderProfileAppointmentId),
                    Type = x.SenderProfileType,
                    RealEmployeeId = x.SenderProfileRealEmployeeId,
                    AppointmentId = x.SenderProfileAppointmentId
                },
                AttachmentsCount = x.AttachmentsCount,
                Receivers = x.Receivers.Select(r => new DiscussionMessageReceiverDataDTO
                {
                    Id = r.Id,
                    Type = r.Type,
                    ReceiverId = r.ReceiverId
                }).ToList(),
                ReadersEmployeesIds = x.Readouts
                        .Select(r => r.ReaderProfileRealEmployeeId)
                        .ToList()
            })
            .ToListAsync();

        var details = new DocumentDetailsDataDTO(document.ToDataDTO())
        {
            Tags = tags,
            Discussion = discussionMessages
        };

        // For Default classification the access history and notification settings are not queried
        // at all and keep whatever values the DTO starts with.
        if (details.Document.SecurityClassification == SecurityClassification.Default)
        {
            return details;
        }

        // Each access entry carries its profile built the same way as the message senders, plus
        // the event, its time and any attachment id and name.
        details.AccessHistory = await Context.DocumentAccessHistory
            .WithHint("nolock")
            .Where(x => x.DocumentId == id)
            .Select(x => new DocumentAccessHistoryItemDataDTO
            {
                Id = x.Id,
                Profile = new ProfileDataDTO
                {
                    Id = Core.Model.Profiles.Profile.GenerateId(
                        x.ProfileType, 
                        x.ProfileRealEmployeeId, 
                        x.ProfileAppointmentId),
                    Type = x.ProfileType,
                    RealEmployeeId = x.ProfileRealEmployeeId,
                    AppointmentId = x.ProfileAppointmentId
                },
                Event = x.Event,
                Time = x.Time,
                AttachmentId = x.AttachmentId,
                AttachmentName = x.AttachmentName
            })
            .ToListAsync();

        // Loads every notification setting row for the document, one per employee entry, as
        // stored.
        details.NotificationSettings = await Context.DocumentNotificationSettings
            .WithHint("nolock")
            .Where(x => x.DocumentId == id)
            .Select(x => new DocumentNotificationSettingsDataDTO
            {
                Id = x.Id,
                DocumentId = x.DocumentId,
                EmployeeId = x.EmployeeId,
                DiscussionNotificationBehavior = x.DiscussionNotificationBehavior
            })
            .ToListAsync();

        return details;
    }

    /// <summary>
    /// Same loading as GetDetails without tags, discussion or access data; the work runs
    /// synchronously and the result is wrapped in a task.
    /// </summary>
    public Task<DocumentDataDTO?> Get(Guid id)
    {
        var demand = Context.Documents
            .WithHint("nolock")
            .WithHint("DocumentCorrections", "nolock")
            .WithHint("CommandDrafts", "nolock")
            .Include(x => x.Corrections)
            .Include(x => x.CommandDrafts)
            .FirstOrDefault(x => x.Id == id);
        if (demand is not null)
        {
            var history = Context.DocumentHistoryItems
                .WithHint("nolock")
                .Where(x => x.DocumentId == demand.Id)
                .ToList();
            demand.History = history;

            var diffSnapshots = Context.DocumentDiffSnapshots
                .WithHint("nolock")
                .Where(x => x.DocumentId == demand.Id)
                .ToList();
            demand.DiffSnapshots = diffSnapshots;
            
            return demand.ToDataDTO().AsTask();
        }

        return Task.FromResult<DocumentDataDTO?>(null);
    }

    /// <summary>
    /// Unlike Get, this does not include corrections or command drafts and does not load diff
    /// snapshots; if several non-deleted documents share the number, whichever the database returns
    /// first is used.
    /// </summary>
    public Task<DocumentDataDTO?> GetByNumber(string documentNumber)
    {
        var demand = Context.Documents
            .WithHint("nolock")
            .Where(x => x.State != DocumentState.ToDelete)
            .FirstOrDefault(x => x.Number == documentNumber);

        if (demand is not null)
        {
            var history = Context.DocumentHistoryItems
                .WithHint("nolock")
                .Where(x => x.DocumentId == demand.Id)
                .ToList();
            demand.History = history;

            return demand.ToDataDTO().AsTask();
        }

        return Task.FromResult<DocumentDataDTO?>(null);
    }

    /// <summary>
    /// No state filter here, so ToDelete documents are found too; SingleOrDefaultAsync throws if
    /// two documents share the number, and the Guid? cast makes a miss return null rather than an
    /// empty Guid.
    /// </summary>
    public async Task<Guid?> GetIdByNumber(string documentNumber)
    {
        var id = await Context.Documents
            .WithHint("nolock")
            .Where(x => x.Number == documentNumber)
            .Select(x => (Guid?)x.Id)
            .SingleOrDefaultAsync();
        return id;
    }

    public async Task<DocumentInfoDataDTO?> GetCorrespondence(string referenceNumber, DateTime referenceDate)
    {
        // The reference date must match exactly, including any time part, and drafts as well as
        // ToDelete documents are excluded.
        var demand = await Context.Documents
            .WithHint("nolock")
            .Where(x => x.CorrespondenceReferenceNumber == referenceNumber)
            .Where(x => x.CorrespondenceReferenceDate.HasValue)
            .Where(x => x.CorrespondenceReferenceDate!.Value == referenceDate)
            .Where(x => x.State != DocumentState.ToDelete)
            .Where(x => x.State != DocumentState.Draft)
            .FirstOrDefaultAsync();

        // Only Id, TypeId and Number are filled; Title stays unset in this result.
        return demand is not null
            ? new DocumentInfoDataDTO
                {
                    Id = demand.Id,
                    TypeId = demand.TypeId,
                    Number = demand.Number
                }
            : null;
    }

    public async Task<List<DocumentInfoDataDTO>> GetInfosByNumbers(IEnumerable<string> documentNumbers)
    {
        // The input is copied into an array once so that Contains is applied to a fixed list; an
        // empty input yields an empty result, and repeated numbers do not repeat rows.
        var numbers = documentNumbers.ToArray();
        var items = await Context.Documents
            .WithHint("nolock")
            .Where(x => numbers.Contains(x.Number))
            .Where(x => x.State != DocumentState.ToDelete)
            .Select(x =>
                new
                {
                    x.Id,
                    x.Title,
                    x.Number,
                    x.TypeId
                })
            .ToListAsync();
        // The anonymous rows are mapped to DTOs in memory after the query has run.
        return items
            .Select(x =>
                new DocumentInfoDataDTO
                {
                    Id = x.Id,
                    Title = x.Title,
                    Number = x.Number,
                    TypeId = x.TypeId
                })
            .ToList();
    }

    public Task<DocumentDataDTO?> GetSnapshot(Guid snapshotId)
    {
        // The snapshot id is passed as the {0} parameter of the procedure call; AsEnumerable moves
        // the mapping to memory, and Single throws unless exactly one row comes back.
        return Task.FromResult(Context.DocumentSnapshots
            .FromSqlRaw("EXECUTE dbo.GetDocumentSnapshot {0}", snapshotId)
            .AsEnumerable()
            .Select(x => x.ToDocumentDataDTO())
            .Single())!;
    }
}
