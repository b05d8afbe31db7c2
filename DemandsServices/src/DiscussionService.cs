/*
 * Serves and changes a document's discussion for the current user. Reads start from the summaries
 * in DocumentDetails, filtered by GetVisible, and Load fetches from storage only the messages
 * needed. Writes store the message first and then notify the document cache, so the summaries
 * follow the stored data; Send and MarkAsRead also raise a domain event. With no signed-in
 * employee, every message is visible.
 */
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;

namespace Demands.Services;

/// <summary>
/// The discussion of a document for the current user: he sees the messages addressed to
/// everyone, to him or his org units, and his own. Messages are stored one by one; the document
/// cache keeps a summary of each (sender, receivers, readers, attachment count).
/// </summary>
public class DiscussionService : BaseService, IDiscussionService
{
    private readonly DocumentCache _documentCache;
    private readonly IDiscussionDataService _discussionData;
    private readonly IDomainEventService _domainEvents;

    public DiscussionService(DocumentCache documentCache, IDiscussionDataService discussionData, IDomainEventService domainEvents)
    {
        _documentCache = documentCache;
        _discussionData = discussionData;
        _domainEvents = domainEvents;
    }

    private Employee CurrentEmployee => User?.RealEmployee;

    public async Task<DiscussionMessage> Get(Guid messageId)
    {
        var message = await _discussionData.Get(messageId);
        // Throws when the id is unknown, unlike GetMessage, which returns null.
        return message?.FromDataDTO() ?? throw new NotFoundException($"Сообщение {messageId} не найдено");
    }

    public Task<DiscussionMessage> GetDetailed(Guid messageId) => Get(messageId);

    public async Task<DiscussionMessage> GetMessage(DocumentDetails details, Guid messageId)
    {
        // Visibility is checked on the summaries before anything is loaded, so a message the user
        // may not see comes back as null.
        var info = GetVisible(details).FirstOrDefault(x => x.Id == messageId);
        if (info == null)
            return null;
        return (await DiscussionStorage.Get(new[] { messageId })).FirstOrDefault();
    }

    public async Task<List<DiscussionMessage>> Search(DocumentDetails details, string term, int skip, int count)
    {
        var messages = await Load(GetVisible(details));
        // Deleted messages are dropped only when a term is given; a blank term returns every
        // visible message, deleted ones included.
        if (!string.IsNullOrWhiteSpace(term))
        {
            // Every word must appear, ignoring case in the current culture, either in the text or
            // in some attachment's file name; different words may match in different places.
            var words = term.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            messages = messages
                .Where(x => x.DeleteTime == null)
                .Where(x => words.All(w =>
                    (x.Text ?? string.Empty).Contains(w, StringComparison.CurrentCultureIgnoreCase)
                    || x.Attachments.Any(a => (a.FileName ?? string.Empty).Contains(w, StringComparison.CurrentCultureIgnoreCase))))
                .ToList();
        }

        // Paging is applied after filtering; a negative skip counts as zero, and a count of zero
        // or less means no limit.
        return messages.Skip(Math.Max(skip, 0)).Take(count > 0 ? count : int.MaxValue).ToList();
    }

    public async Task<List<DiscussionMessage>> GetRange(DocumentDetails details, Guid startMessageId, Guid endMessageId, int addToCount)
    {
        // The discussion is newest first: the range runs from the newer bound to the older one,
        // then takes the extra older messages asked for.
        var visible = GetVisible(details);
        // A bound that is not found falls back to the other one, so a single known id gives that
        // message plus the extras. Example with 7 visible messages: bounds at 5 and 2 with
        // addToCount 3 give from = 2 and to = min(8, 6) = 6, which is five messages.
        var start = visible.FindIndex(x => x.Id == startMessageId);
        var end = visible.FindIndex(x => x.Id == endMessageId);
        if (start < 0 && end < 0)
            return new List<DiscussionMessage>();
        if (start < 0)
            start = end;
        if (end < 0)
            end = start;
        var from = Math.Min(start, end);
        var to = Math.Min(Math.Max(start, end) + Math.Max(addToCount, 0), visible.Count - 1);
        return await Load(visible.Skip(from).Take(to - from + 1).ToList());
    }

    /// <summary>
    /// Only summaries that have attachments are loaded, and deleted messages are removed after
    /// loading.
    /// </summary>
    public async Task<List<DiscussionMessage>> GetMessagesWithAttachments(DocumentDetails details) =>
        (await Load(GetVisible(details).Where(x => x.AttachmentsCount > 0).ToList()))
        .Where(x => x.DeleteTime == null)
        .ToList();

    public int Count(DocumentDetails details) => GetVisible(details).Count;

    public int CountOfUnread(DocumentDetails details)
    {
        var employee = CurrentEmployee;
        if (employee == null)
            return 0;
        // A message counts as unread when the same person neither sent it nor read it. The match
        // is by employee, so reading under one profile counts for all of his profiles.
        return GetVisible(details).Count(x =>
            x.SenderProfile?.RealEmployee?.Id != employee.Id
            && x.ReadersEmployees.All(r => r.Id != employee.Id));
    }

    public int CountOfAttachments(DocumentDetails details) => GetVisible(details).Sum(x => x.AttachmentsCount);

    public async Task Send(DiscussionMessage message, Document document)
    {
        // Text made only of whitespace is allowed when the message carries attachments.
        if (string.IsNullOrWhiteSpace(message.Text) && (message.Attachments == null || message.Attachments.Count == 0))
            throw new ValidationException("Текст сообщения не может быть пустым");

        message.DocumentId = document.Id;
        // With no operation profile chosen (the public API), the user's profile that sees the document.
        message.SenderProfile ??= User?.Profile ?? document.GetProfile(User?.AggregatedProfile)
            ?? throw new ValidationException("Не указан отправитель сообщения");
        message.CreateTime = SystemTime.Now;
        // A message with no receivers is addressed to everyone.
        message.Receivers ??= new List<DiscussionMessageReceiver>();
        if (message.Receivers.Count == 0)
            message.Receivers.Add(DiscussionMessageReceiver.All());
        message.Attachments ??= new List<Attachment>();
        message.Readouts ??= new List<DiscussionMessageReadout>();
        // The sender has read his own message.
        message.Readouts.Add(new DiscussionMessageReadout { Message = message, ReaderProfile = message.SenderProfile, ReadDate = message.CreateTime });

        // The message is saved before the cache is notified, so the summary describes stored data.
        ChangeStorage.Update(message.ToDataDTO());
        await ChangeStorage.SaveChanges();

        await _documentCache.OnNewDiscussionMessage(message);
        var details = await _documentCache.GetDetails(document.Id);
        await _domainEvents.Raise(new NewDiscussionMessageEvent { Message = message, DocumentDetails = details });
    }

    public async Task Edit(DiscussionMessage message)
    {
        if (message.DeleteTime != null)
            throw new ValidationException("Сообщение удалено");
        message.UpdateTime = SystemTime.Now;
        ChangeStorage.Update(message.ToDataDTO());
        await ChangeStorage.SaveChanges();
        await _documentCache.OnEditDiscussionMessage(message);
    }

    public async Task Delete(DiscussionMessage message)
    {
        // Deleting a message twice does nothing.
        if (message.DeleteTime != null)
            return;
        message.DeleteTime = SystemTime.Now;
        // The message stays in storage with its delete time; only its text and attachments are
        // cleared, and its summary is refreshed in the same way as for an edit.
        message.Text = string.Empty;
        message.Attachments = new List<Attachment>();
        ChangeStorage.Update(message.ToDataDTO());
        await ChangeStorage.SaveChanges();
        await _documentCache.OnEditDiscussionMessage(message);
    }

    public async Task MarkAsRead(Document document, IEnumerable<DiscussionMessage> messages)
    {
        // The reader is the operation profile or, when there is none, the main profile of the
        // user's aggregated profile.
        var reader = User?.Profile ?? User?.AggregatedProfile.MainProfile
            ?? throw new ValidationException("Не указан читатель сообщений");
        var now = SystemTime.Now;

        // Messages of other documents, and those the reader's employee has already read, are
        // skipped; when none are left, nothing is saved or raised.
        var unread = messages
            .Where(x => x.DocumentId == document.Id)
            .Where(x => !x.IsReadBy(reader.RealEmployee))
            .ToList();
        if (unread.Count == 0)
            return;

        var readouts = new List<DiscussionMessageReadout>();
        foreach (var message in unread)
        {
            var readout = new DiscussionMessageReadout { Message = message, ReaderProfile = reader, ReadDate = now };
            message.Readouts.Add(readout);
            readouts.Add(readout);
            // Only the new readout is stored: the message and its receivers are already there.
            ChangeStorage.Create(readout.ToDataDTO());
        }
        // All the new readouts are written in one save.
        await ChangeStorage.SaveChanges();

        await _documentCache.OnReadDiscussionMessages(document.Id, readouts);
        await _domainEvents.Raise(new MarkDiscussionMessageAsReadEvent { Messages = unread, Document = document, ReaderProfile = reader });
    }

    /// <summary>The summaries of the messages the current user sees, newest first.</summary>
    private List<DiscussionMessageInfo> GetVisible(DocumentDetails details)
    {
        var employee = CurrentEmployee;
        // A user sees a message when he sent it under any of his profiles or is among its
        // receivers; with no employee, all messages are shown.
        return details.Discussion
            .Where(x => employee == null
                        || x.SenderProfile?.RealEmployee?.Id == employee.Id
                        || x.IsReceiver(employee))
            .ToList();
    }

    /// <summary>The stored messages of the summaries, in the summaries' order.</summary>
    private static async Task<List<DiscussionMessage>> Load(List<DiscussionMessageInfo> infos)
    {
        if (infos.Count == 0)
            return new List<DiscussionMessage>();
        // Messages missing from storage are dropped; the rest keep the order of the summaries.
        var messages = (await DiscussionStorage.Get(infos.Select(x => x.Id))).ToDictionary(x => x.Id);
        return infos.Where(x => messages.ContainsKey(x.Id)).Select(x => messages[x.Id]).ToList();
    }
}
