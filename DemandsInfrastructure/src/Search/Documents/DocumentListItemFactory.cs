/*
 * Turns the token values a search returns for a document into a DocumentListItem, optionally with
 * TaskListItem children, and tells callers which token definitions a search must request for that
 * mapping to work. It handles two input shapes: an IDocumentEntry, where missing tokens fall back
 * to defaults and a missing author or document type yields null, and a document id with a
 * TokensList, where values are dereferenced without fallbacks. Each CreateWithTasks overload first
 * calls the matching Create. It then builds one task per task-title token and fills the remaining
 * task fields from the other task token lists, matched by task GUID. The required-name arrays are
 * computed once in the constructor and shared by every call.
 */
using Demands.Core.Model.Documents;
using Cyriren.SearchEngine;
using Demands.Core.Model.Search;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Core;
using Demands.Services.Search;
using Microsoft.Extensions.Logging;
using Demands.Services.Types;


namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Apart from the injected services, every field is written only in the constructor, and no method
/// keeps state between calls.
/// </summary>
public class DocumentListItemFactory : IDocumentListItemFactory
{
    private readonly TokenDefinitionProvider _tokenDefinitions;
    private readonly IEmployeeService _employeeService;
    private readonly IAppointmentService _appointmentService;
    private readonly ILogger<DocumentListItemFactory> _logger;
    /// <summary>
    /// Resolved through Service&lt;IDocumentTypeProvider&gt;.GetInstance() on each access instead
    /// of through the constructor, so the provider is only looked up when a Create overload maps
    /// the document type.
    /// </summary>
    private IDocumentTypeProvider _documentTypes => Service<IDocumentTypeProvider>.GetInstance();

    /// <summary>
    /// Token definitions the Create methods read for a plain list item. The sort token is not part
    /// of it; the Get...RequiredTokenDefinitions methods check membership here and add the sort
    /// token per call when it is absent.
    /// </summary>
    private readonly IReadOnlySet<TokenDefinition> _requiredTokenDefinitions;

    /// <summary>
    /// Names of the definitions in _requiredTokenDefinitions, cached so the common case returns
    /// without building anything. Their order follows HashSet enumeration, not the order of the
    /// initializer.
    /// </summary>
    private readonly string[] _requiredTokenDefinitionNames;


    /// <summary>
    /// The base set plus the ten task-list definitions that the CreateWithTasks overloads read.
    /// </summary>
    private readonly IReadOnlySet<TokenDefinition> _withTasksRequiredTokenDefinitions;

    private readonly string[] _withTasksRequiredTokenDefinitionNames;

    /// <summary>
    /// Builds the required-definition sets and name arrays once from the injected
    /// TokenDefinitionProvider, so later calls only do set work when the sort token is not already
    /// covered.
    /// </summary>
    public DocumentListItemFactory(
        IEmployeeService employeeService,
        TokenDefinitionProvider tokenDefinitions,
        IAppointmentService appointmentService,
        ILogger<DocumentListItemFactory> logger)
    {
        _employeeService = employeeService;
        _tokenDefinitions = tokenDefinitions;
        _appointmentService = appointmentService;
        _logger = logger;

        // This covers every definition that either Create overload reads through
        // _tokenDefinitions, so requesting these names plus the sort token gives Create all of its
        // inputs.
        _requiredTokenDefinitions = new HashSet<TokenDefinition>
        {
            _tokenDefinitions.ListItemTitle,
            _tokenDefinitions.ListItemSubtitle,
            _tokenDefinitions.Number,
            _tokenDefinitions.AuthorEmployee,
            _tokenDefinitions.Deadline,
            _tokenDefinitions.Predeadline,
            _tokenDefinitions.CreateTime,
            _tokenDefinitions.SecurityClassification,
            _tokenDefinitions.DocumentState,
            _tokenDefinitions.DocumentType,
            _tokenDefinitions.AttachmentCount,
            _tokenDefinitions.AuthorOrgUnit,
            _tokenDefinitions.DocumentLocalState,
            _tokenDefinitions.AcquaintanceProgress,
            _tokenDefinitions.PreapprovementProgress,
            _tokenDefinitions.ImplementationProgress,
            _tokenDefinitions.CoordinationProgress,
            _tokenDefinitions.ReadDiscussionMessages,
            _tokenDefinitions.DiscussionMessages,
            _tokenDefinitions.LastApprovementDeliveryTime,
            _tokenDefinitions.DocumentTypeHint,
            _tokenDefinitions.DeadlinePostponement
        };

        // Projected once, so every call that needs no extra sort token returns this same array
        // instance.
        _requiredTokenDefinitionNames = _requiredTokenDefinitions
            .Select(x => x.Name)
            .ToArray();

        // Union followed by ToHashSet keeps one entry per definition, so the result is the base
        // definitions plus the ten task ones, minus any that compare equal.
        _withTasksRequiredTokenDefinitions = _requiredTokenDefinitions.Union(
        [
            _tokenDefinitions.TaskListItemTitle,
            _tokenDefinitions.TaskListItemNumber,
            _tokenDefinitions.TaskListItemStartTime,
            _tokenDefinitions.TaskListItemPredeadline,
            _tokenDefinitions.TaskListItemDeadline,
            _tokenDefinitions.TaskListItemImplementationState,
            _tokenDefinitions.TaskListItemVerificationState,
            _tokenDefinitions.TaskListItemResponsible,
            _tokenDefinitions.TaskListItemRootId,
            _tokenDefinitions.TaskListItemImplementedTime
        ]).ToHashSet();

        _withTasksRequiredTokenDefinitionNames = _withTasksRequiredTokenDefinitions.Select(x => x.Name).ToArray();
    }


    /// <summary>
    /// Returns the token names a search must request so that Create can fill a list item and
    /// compute SortOrder. When the sort definition already belongs to the fixed set, the cached
    /// array is returned as is. Otherwise a new array is built by combining the cached names with
    /// the sort definition through Union, which leaves the cache untouched. Callers share the
    /// cached instance, so writing into the returned array would change what later calls receive.
    /// </summary>
    public string[] GetRequiredTokenDefinitions(TokenDefinition sortTokenDefinition)
    {
        if (!_requiredTokenDefinitions.Contains(sortTokenDefinition))
        {
            return _requiredTokenDefinitionNames.Union(sortTokenDefinition).ToArray();
        }

        return _requiredTokenDefinitionNames;
    }

   /// <summary>
   /// Same rule as GetRequiredTokenDefinitions, applied to the set that also holds the task-list
   /// definitions, for searches whose results go to CreateWithTasks.
   /// </summary>
   public string[] GetWithTasksRequiredTokenDefinitions(TokenDefinition sortTokenDefinition)
    {
        if (!_withTasksRequiredTokenDefinitions.Contains(sortTokenDefinition))
        {
            return _withTasksRequiredTokenDefinitionNames.Union(sortTokenDefinition).ToArray();
        }

        return _withTasksRequiredTokenDefinitionNames;
    }

    /// <summary>
    /// Builds the plain list item with Create, then attaches its tasks. It returns null, and does
    /// no task work, when Create returns null because the author or document type token is missing.
    /// The task-title tokens decide which tasks exist: each token's GUID becomes the task id and
    /// its string becomes the title. Each later token list then fills one property of the task
    /// whose GUID it names.
    /// </summary>
    public DocumentListItem? CreateWithTasks(IDocumentEntry entry, TokenDefinition sortTokenDefinition)
    {
        var listItem = Create(entry, sortTokenDefinition);
        // Returns before any task token is read, so a document without an author or type produces
        // no partial item.
        if (listItem == null)
            return null;

        // Unlike the lists below, title tokens are not filtered. A title token without a GUID
        // throws on .Value, and two title tokens with the same GUID make ToDictionary throw. Each
        // task keeps a back-reference to listItem.
        var tasksByIds = entry.GetTokensList(_tokenDefinitions.TaskListItemTitle)
            .Select(x => new TaskListItem
            {
                Id = x.GuidValue!.Value,
                Title = x.StringValue!,
                DocumentListItem = listItem
            })
            .ToDictionary(task => task.Id);

        // Each remaining list passes the same filter. A token without a GUID, or whose GUID
        // matches no title token, is logged as a warning and skipped instead of failing the whole
        // item. Example: titles for tasks A and B plus number tokens for A and C give A its
        // number, log C, and leave B's Number unset. If one task has two tokens in the same list,
        // the later token overwrites the earlier one.
        entry.GetTokensList(_tokenDefinitions.TaskListItemNumber)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Number = x.StringValue!);

        // Start, predeadline, deadline and implemented times are copied as nullable DateTimes, so
        // a matched token with no date sets the property to null.
        entry.GetTokensList(_tokenDefinitions.TaskListItemStartTime)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].StartTime = x.DateTimeValue);

        entry.GetTokensList(_tokenDefinitions.TaskListItemPredeadline)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Predeadline = x.DateTimeValue);

        entry.GetTokensList(_tokenDefinitions.TaskListItemDeadline)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Deadline = x.DateTimeValue);

        // The number is required here: .Value throws when a matched token has no number. The long
        // is cast straight to ImplementationState with no range check, so a number outside the
        // enum becomes an undefined enum value.
        entry.GetTokensList(_tokenDefinitions.TaskListItemImplementationState)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].ImplementationState = (ImplementationState)x.NumberValue!.Value);

        // Cast to the nullable enum, so a matched token without a number leaves VerificationState
        // null instead of throwing.
        entry.GetTokensList(_tokenDefinitions.TaskListItemVerificationState)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].VerificationState = (VerificationState?)x.NumberValue);

        // The string value is parsed as a GUID and resolved through _appointmentService.Get, once
        // per matched token. Guid.Parse throws FormatException on a string that is not a GUID and
        // ArgumentNullException on a null string.
        entry.GetTokensList(_tokenDefinitions.TaskListItemResponsible)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Responsible = _appointmentService.Get(Guid.Parse(x.StringValue!)));

        // RootId is also carried as a string and parsed, so it fails in the same cases as the
        // responsible token.
        entry.GetTokensList(_tokenDefinitions.TaskListItemRootId)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].RootId = Guid.Parse(x.StringValue!));

        // Last of the fill steps. Their order among themselves does not matter; they only need to
        // run after tasksByIds is built, because the filter checks against it.
        entry.GetTokensList(_tokenDefinitions.TaskListItemImplementedTime)
            .Where(tokenEntry =>
            {
                if (tokenEntry.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(tokenEntry.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", tokenEntry.Name,  tokenEntry.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].TaskImplementedTime = x.DateTimeValue);

        // Assigns the dictionary's value collection, a live view over tasksByIds. When there are
        // no title tokens, Tasks is an empty collection, not null.
        listItem.Tasks = tasksByIds.Values;

        return listItem;
    }

    /// <summary>
    /// Maps one search result to a list item and tolerates missing tokens. Only the author employee
    /// and document type GUIDs are mandatory; if either is absent, the method logs an error and
    /// returns null. Strings fall back to empty, CreateDate to SystemTime.Now, AttachmentsCount and
    /// SecurityClassification to zero, and the single-valued enum fields to null.
    /// </summary>
    public DocumentListItem? Create(IDocumentEntry entry, TokenDefinition sortTokenDefinition)
    {
        var authorEmployeeId = entry.GetTokenGuidValue(_tokenDefinitions.AuthorEmployee);
        var documentTypeId = entry.GetTokenGuidValue(_tokenDefinitions.DocumentType);
    
        // Both ids feed service lookups below, so the item is dropped rather than built with no
        // author or type to look up.
        if(authorEmployeeId == null || documentTypeId == null)
        {
            _logger.LogError("Cannot create DocumentListItem for document {DocumentId} because required tokens are missing: AuthorEmployee={AuthorEmployee}, DocumentType={DocumentType}", entry.DocumentId, authorEmployeeId, documentTypeId);
            return null;
        }

        var author = _employeeService.GetEmployee(authorEmployeeId.Value);
        // Read once so that both DiscussionMessagesCount and the unread difference in the
        // initializer use the same ids.
        var discussionMessagesIds = entry.GetTokenGuidValues(_tokenDefinitions.DiscussionMessages);
        // Only the first postponement state is used. The Cast to the nullable enum below makes an
        // empty list give null instead of the enum's zero value. LocalState and the four progress
        // fields use the same pattern.
        var deadlinePostponements = entry.GetTokenEnumValues<DeadlinePostponementState>(_tokenDefinitions.DeadlinePostponement);
        // All deadline values are collected so the earliest can be chosen: deadlines on the 5th
        // and the 1st give the 1st, and no deadline tokens give a null Deadline.
        var deadlines = entry.GetTokenDateTimeValues(_tokenDefinitions.Deadline);
        // A missing token, or a token without a number, maps to classification 0 through the 0L
        // fallback.
        var securityClassification = (SecurityClassification)(entry.GetSingleToken(_tokenDefinitions.SecurityClassification)?.NumberValue ?? 0L);

        // UnreadDiscussionMessagesCount uses Except, a distinct set difference: messages m1, m2
        // and m3 with m2 read give 2, and a read id that is not among the messages subtracts
        // nothing. SortOrder is the largest value of the caller's sort token (3 and 7 give 7), or
        // the element type's default when the document has none. SearchTokenEntries copies the
        // tokens for every requested token name and skips null entries, so callers can see raw
        // values beyond the mapped fields.
        return new DocumentListItem
        {
            Id = entry.DocumentId,
            Deadline = deadlines.Any() ? deadlines.Min() : null,
            Title = entry.GetTokenStringValue(_tokenDefinitions.ListItemTitle) ?? string.Empty,
            Subtitle = entry.GetTokenStringValue(_tokenDefinitions.ListItemSubtitle) ?? string.Empty,
            Number = entry.GetTokenStringValue(_tokenDefinitions.Number) ?? string.Empty,
            Author = author,
            CreateDate = entry.GetTokenDateTimeValue(_tokenDefinitions.CreateTime) ?? SystemTime.Now,
            SecurityClassification = securityClassification,
            State = entry.GetTokenEnumValue<DocumentState>(_tokenDefinitions.DocumentState),
            Type = _documentTypes.GetType(documentTypeId.Value),
            DocumentTypeHint = entry.GetTokenStringValue(_tokenDefinitions.DocumentTypeHint) ?? string.Empty,
            AttachmentsCount = (int)(entry.GetTokenNumberValue(_tokenDefinitions.AttachmentCount) ?? 0),
            LocalState = entry.GetTokenEnumValues<DocumentState>(_tokenDefinitions.DocumentLocalState).Cast<DocumentState?>().FirstOrDefault(),
            AcquaintanceProgress = entry.GetTokenEnumValues<AcquaintanceProgress>(_tokenDefinitions.AcquaintanceProgress).Cast<AcquaintanceProgress?>().FirstOrDefault(),
            PreapprovementProgress = entry.GetTokenEnumValues<PreapprovementProgress>(_tokenDefinitions.PreapprovementProgress).Cast<PreapprovementProgress?>().FirstOrDefault(),
            ImplementationProgress = entry.GetTokenEnumValues<ImplementationProgress>(_tokenDefinitions.ImplementationProgress).Cast<ImplementationProgress?>().FirstOrDefault(),
            CoordinationProgress = entry.GetTokenEnumValues<EmpowermentProgress>(_tokenDefinitions.CoordinationProgress).Cast<EmpowermentProgress?>().FirstOrDefault(),
            DiscussionMessagesCount = discussionMessagesIds.Count,
            UnreadDiscussionMessagesCount = discussionMessagesIds.Except(entry.GetTokenGuidValues(_tokenDefinitions.ReadDiscussionMessages)).Count(),
            SortOrder = entry.GetTokenNumberValues(sortTokenDefinition).DefaultIfEmpty().Max(),
            DeadlinePostponement = deadlinePostponements.Cast<DeadlinePostponementState?>().FirstOrDefault(),
            SearchTokenEntries = entry.RequestedTokenNames.ToDictionary(x => x, x => (IReadOnlyCollection<TokenEntry>)entry
                .GetTokensList(x)
                .Where(token => token != null)
                .Select(token => ConvertToTokenEntry(token!))
                .ToList())
        };
    }

    /// <summary>
    /// Copies the five value fields of a search-engine token into the model TokenEntry. The token
    /// name is not copied; SearchTokenEntries keys each list by name instead.
    /// </summary>
    private TokenEntry ConvertToTokenEntry(ITokenEntry tokenEntry) {
        return new TokenEntry{
            DateTimeValue = tokenEntry.DateTimeValue,
            DecimalValue = tokenEntry.DecimalValue,
            GuidValue = tokenEntry.GuidValue,
            NumberValue = tokenEntry.NumberValue,
            StringValue = tokenEntry.StringValue
        };
    }

    /// <summary>
    /// Runs the same task-building steps as the IDocumentEntry overload, but over a TokensList and
    /// with no null check. That check is not needed because this Create overload returns an item or
    /// throws, never null; a mandatory token that lacks its value throws inside Create.
    /// </summary>
    public DocumentListItem CreateWithTasks(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition)
    {
        var listItem = Create(documentId, tokens, sortTokenDefinition);
        // As in the other overload, title tokens define the task set. A title token without a
        // GUID, or a repeated GUID, throws, and every task points back at listItem.
        var tasksByIds = tokens.GetTokensList(_tokenDefinitions.TaskListItemTitle)
            .Select(x => new TaskListItem
            {
                Id = x.GuidValue!.Value,
                Title = x.StringValue!,
                DocumentListItem = listItem
            })
            .ToDictionary(task => task.Id);

        // These filter-then-assign steps mirror the IDocumentEntry overload token for token. A
        // change to how one task field is read must be made in both places, or the two paths will
        // build different tasks.
        tokens.GetTokensList(_tokenDefinitions.TaskListItemNumber)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Number = x.StringValue!);

        tokens.GetTokensList(_tokenDefinitions.TaskListItemStartTime)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].StartTime = x.DateTimeValue);

        tokens.GetTokensList(_tokenDefinitions.TaskListItemPredeadline)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Predeadline = x.DateTimeValue);

        tokens.GetTokensList(_tokenDefinitions.TaskListItemDeadline)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Deadline = x.DateTimeValue);

        // Non-nullable enum cast: a matched token with no number throws here, while the
        // VerificationState step below accepts null.
        tokens.GetTokensList(_tokenDefinitions.TaskListItemImplementationState)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].ImplementationState = (ImplementationState)x.NumberValue!.Value);

        tokens.GetTokensList(_tokenDefinitions.TaskListItemVerificationState)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].VerificationState = (VerificationState?)x.NumberValue);

        // Each matched token costs one GUID parse and one _appointmentService.Get call, so the
        // work grows with the number of tasks.
        tokens.GetTokensList(_tokenDefinitions.TaskListItemResponsible)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].Responsible = _appointmentService.Get(Guid.Parse(x.StringValue!)));

        tokens.GetTokensList(_tokenDefinitions.TaskListItemRootId)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].RootId = Guid.Parse(x.StringValue!));

        tokens.GetTokensList(_tokenDefinitions.TaskListItemImplementedTime)
            .Where(token =>
            {
                if (token.GuidValue == null)
                {
                    _logger.LogWarning("TokenEntry.Guid == null, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name, listItem.Number, listItem.Id);
                    return false;
                }
                if (!tasksByIds.ContainsKey(token.GuidValue.Value))
                {
                    _logger.LogWarning("Unrecognized implementation slot id: {ImplementationSlotId}, inconsistent task list item token with definition {TokenDefinition} in document {DocumentNumber} with id {DocumentId}", token.Name,  token.GuidValue.Value, listItem.Number, listItem.Id);
                    return false;
                }
                return true;
            })
            .ForEach(x => tasksByIds[x.GuidValue!.Value].TaskImplementedTime = x.DateTimeValue);

        // As in the other overload, Tasks is the live value view of tasksByIds and is empty, not
        // null, when there are no title tokens.
        listItem.Tasks = tasksByIds.Values;

        return listItem;
    }

    /// <summary>
    /// Strict counterpart of the IDocumentEntry Create. Every single-valued field except
    /// SecurityClassification is read with ! and .Value, so no fallback applies: a token without
    /// the expected value throws instead of producing a default.
    /// </summary>
    public DocumentListItem Create(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition)
    {
        // The author GUID is read before the item is built because it drives the employee lookup.
        var authorEmployeeId = tokens.GetSingleToken(_tokenDefinitions.AuthorEmployee).GuidValue!.Value;
        var author = _employeeService.GetEmployee(authorEmployeeId);

        // Every discussion message token must carry a GUID. Each one becomes an id that is counted
        // below and compared against the read-message ids.
        var messagesIds = tokens.GetTokensList(_tokenDefinitions.DiscussionMessages).Select(x => x.GuidValue!.Value).ToList();
        var documentTypeId = tokens.GetSingleToken(_tokenDefinitions.DocumentType).GuidValue!.Value;

        // Every deadline token must carry a date. The earliest becomes Deadline, and an empty list
        // gives null, as in the other overload.
        var deadlines = tokens.GetTokensList(_tokenDefinitions.Deadline).Select(x => x.DateTimeValue!.Value).ToList();

        // The only tolerant lookup in this method: the null-conditional and the 0L fallback map a
        // missing token or number to classification 0.
        var securityClassification = (SecurityClassification)(tokens.GetSingleToken(_tokenDefinitions.SecurityClassification)?.NumberValue ?? 0L);

        // For LocalState, the progress fields and DeadlinePostponement, only the first token
        // counts. An empty list, or a first token without a number, gives null, and a later token
        // that does have a number is ignored. SortOrder takes the largest sort-token number, or 0
        // when there are none (3 and 7 give 7); a sort token without a number throws. Unlike the
        // other overload, this one does not fill SearchTokenEntries.
        return new DocumentListItem
        {
            Id = documentId,
            Deadline = deadlines.Any() ? deadlines.Min() : null,
            Title = tokens.GetSingleToken(_tokenDefinitions.ListItemTitle).StringValue!,
            Subtitle = tokens.GetSingleToken(_tokenDefinitions.ListItemSubtitle).StringValue!,
            Number = tokens.GetSingleToken(_tokenDefinitions.Number).StringValue!,
            Author = author,
            CreateDate = tokens.GetSingleToken(_tokenDefinitions.CreateTime).DateTimeValue!.Value,
            SecurityClassification = securityClassification,
            State = (DocumentState)tokens.GetSingleToken(_tokenDefinitions.DocumentState).NumberValue!.Value,
            Type = _documentTypes.GetType(documentTypeId),
            DocumentTypeHint = tokens.GetSingleToken(_tokenDefinitions.DocumentTypeHint).StringValue!,
            AttachmentsCount = (int)tokens.GetSingleToken(_tokenDefinitions.AttachmentCount).NumberValue!.Value,
            LocalState = tokens.GetTokensList(_tokenDefinitions.DocumentLocalState).Select(x =>
                x.NumberValue == null ? (DocumentState?)null : (DocumentState)x.NumberValue).FirstOrDefault(),
            AcquaintanceProgress = tokens.GetTokensList(_tokenDefinitions.AcquaintanceProgress).Select(x =>
                x.NumberValue == null ? (AcquaintanceProgress?)null : (AcquaintanceProgress)x.NumberValue).FirstOrDefault(),
            PreapprovementProgress = tokens.GetTokensList(_tokenDefinitions.PreapprovementProgress).Select(x =>
                x.NumberValue == null ? (PreapprovementProgress?)null : (PreapprovementProgress)x.NumberValue).FirstOrDefault(),
            ImplementationProgress = tokens.GetTokensList(_tokenDefinitions.ImplementationProgress).Select(x =>
                x.NumberValue == null ? (ImplementationProgress?)null : (ImplementationProgress)x.NumberValue).FirstOrDefault(),
            CoordinationProgress = tokens.GetTokensList(_tokenDefinitions.CoordinationProgress).Select(x =>
                x.NumberValue == null ? (EmpowermentProgress?)null : (EmpowermentProgress)x.NumberValue).FirstOrDefault(),
            DiscussionMessagesCount = messagesIds.Count,
            UnreadDiscussionMessagesCount = messagesIds.Except(tokens.GetTokensList(_tokenDefinitions.ReadDiscussionMessages).Select(x => x.GuidValue!.Value)).Count(),
            SortOrder = tokens.GetTokensList(sortTokenDefinition).Select(x => x.NumberValue!.Value).DefaultIfEmpty().Max(),
            DeadlinePostponement = tokens.GetTokensList(_tokenDefinitions.DeadlinePostponement).Select(x =>
                x.NumberValue == null ? (DeadlinePostponementState?)null : (DeadlinePostponementState)x.NumberValue).FirstOrDefault(),
        };
    }



}
