/*
 * Maps a Document onto search tokens for the Cyriren search engine. Build picks the Document out
 * of DocumentDetails and hands BuildTokenDefinitions to the builder, which lazily yields one token
 * definition per indexed property. Each definition pulls one or more values from the document,
 * sometimes paired with holder ids, then declares how they are stored (keyword, number, date or
 * string), which terms match them and how results sort. Private helpers reshape data from document
 * extensions and from DocumentMiscService into ValueWithHolders lists, so a per-holder value such
 * as the latest approvement time is kept apart for each holder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// Компонент поиска свойств документа.
/// </summary>
public partial class DocumentPropertiesComponentDefinition : DocumentComponentDefinition
{
    /// <summary>
    /// Assigned once in the constructor; it supplies the raw time entries behind the approvement
    /// delivery, approvement and approvement delegation tokens, which the helpers below then group
    /// by holder.
    /// </summary>
    private readonly DocumentMiscService _documentMiscService;

    /// <inheritdoc />
    public override void Build(
        IComponentDefinitionBuilder<DocumentDetails, Document> builder)
    {
        // Tokens receives the method group, not its result, so the iterator body only runs when
        // the builder enumerates it.
        builder
            .Get(x => x.Document)
            .Tokens(BuildTokenDefinitions)
            .Build(this);
    }

    /// <summary>
    /// Iterator that yields one builder chain per token; each chain reads the value, then adds
    /// storage forms such as Guid, Number, DateTime or String, match terms and a sort rule.
    /// </summary>
    private IEnumerable<ITokenDefinitionBuilder<Document>> BuildTokenDefinitions(
        ITokenDefinitionsBuilder<Document> builder
    )
    {
        // The type's Id is a keyword for exact filtering, while its Name is used both for display
        // and as the searchable term.
        yield return builder
            .Token(TokenDefinitions.DocumentType)
            .Value(x => x.Type)
            .Guid(x => x.Id, keyword: true)
            .String(x => x.Name)
            .Terms(x => x.Name)
            .SortByStringValue(SortDirection.Ascending);

        yield return builder
            .TextToken(TokenDefinitions.Text)
            .Value(GetText);

        // Value(x => x) passes the whole document on, so the Number step can count its
        // attachments.
        yield return builder
            .Token(TokenDefinitions.AttachmentCount)
            .Value(x => x)
            .Number(x => x.Attachments.Count, keyword: true);

        // Each deadline carries its own holders from GetDeadlineValues; two term formats are
        // indexed, "d MMMM yyyy" and "dd.MM.yy", so a query in either form finds the date.
        yield return builder
            .Token(TokenDefinitions.Deadline)
            .ValuesWithHolders(GetDeadlineValues)
            .DateTime(
                x => x,
                keyword: true)
            .String(x => x.ToString("d MMMM yyyy"))
            .Terms(
                x =>
                    new[]
                    {
                            x.ToString("d MMMM yyyy"),
                            x.ToString("dd.MM.yy")
                    });

        yield return builder
            .Token(TokenDefinitions.Predeadline)
            .ValuesWithHolders(GetPredeadlineValues);

        yield return builder
            .Token(TokenDefinitions.DocumentState)
            .Value(x => x.State);

        // The number is stored for sorting through GetNumberSortOrder and not as a keyword, so
        // descending sort follows that order instead of the text form.
        yield return builder
            .Token(TokenDefinitions.Number)
            .Value(x => x)
            .Number(
                x => x.GetNumberSortOrder(),
                keyword: false)
            .String(x => x.Number.ToString(), true)
            .Terms(x => x.Number.Value.ToString())
            .SortByNumberValue(SortDirection.Descending);

        // The creation year serves as both a keyword number and a string term, so a query typed as
        // digits matches it.
        yield return builder
            .Token(TokenDefinitions.Year)
            .Value(x => x.CreateDate.Year)
            .Number(
                x => x,
                true)
            .String(x => x.ToString())
            .Terms(x => x.ToString())
            .SortByNumberValue(SortDirection.Descending);

        // The predicate of the CurrentMonth variable compares only the month number with
        // SystemTime.Now.Month, so documents created in that month of any year match it.
        yield return builder
            .Token(TokenDefinitions.Month)
            .Value(x => x.CreateDate)
            .DateTime(
                x => null,
                false)
            .Number(
                x => x.Month,
                true)
            .String(x => x.ToString("MMMM"))
            .SortByNumberValue(SortDirection.Ascending)
            .Variable(
                "CurrentMonth",
                "Текущий месяц",
                value => value == SystemTime.Now.Month);

        yield return builder
            .Token(TokenDefinitions.CreateTime)
            .Value(x => x.CreateDate);

        // Time of day is cut off here, unlike CreateTime, so every document created on the same
        // calendar day shares one value.
        yield return builder
            .Token(TokenDefinitions.CreateDate)
            .Value(x => x.CreateDate.Date)
            .DateTime(
                x => x,
                true)
            .String(x => x.ToString("d MMMM yyyy"))
            .Terms(
                x =>
                    new[]
                    {
                            x.ToString("d MMMM yyyy"),
                            x.ToString("dd.MM.yy")
                    });

        yield return builder
            .Token(TokenDefinitions.AuthorEmployee)
            .Value(x => x.AuthorProfile.Employee)
            .Employee()
            .SortByStatistic();

        // GetAuthorOrgUnits can return one or two units for the author's appointment.
        yield return builder
            .Token(TokenDefinitions.AuthorOrgUnit)
            .Values(GetAuthorOrgUnits)
            .OrgUnit()
            .SortByStatistic();

        yield return builder
            .Token(TokenDefinitions.ReceiverOrgUnit)
            .Values(x => x.GetReceiverOrgUnits())
            .OrgUnit()
            .SortByStatistic();

        // Approvement entries whose Purpose is "ReceiverApproving" are left out, so receiver-side
        // approvers are not indexed as approvers.
        yield return builder
            .Token(TokenDefinitions.ApproverEmployee)
            .Values(
                x =>
                x.Approvement
                    .Where(s => s.Purpose != "ReceiverApproving")
                    .Select(s => s.Owner.Employee))
            .Employee()
            .SortByStatistic();

        // Every end responsible delegation assigned to an appointment in started implementation
        // gives one value, its signer's employee. Its holders are the signers of ancestor
        // delegations assigned to appointments, plus the slot owner, the author's appointment and
        // the signer, each id kept once.
        yield return builder
            .Token(TokenDefinitions.ImplementorEmployee)
            .ValuesWithHolders(x =>
                x
                    .StartedImplementation()
                    .SelectMany(s =>
                        s
                            .GetEndResponsiblesDelegations(false)
                            .Where(d => d.IsAssignedToAppointment()))
                    .Select(d =>
                        new ValueWithHolders<Employee>
                        {
                            Value = d.Signer.Employee,
                            Holders =
                                d
                                    .GetAncestorDelegations()
                                    .Where(ad => ad.IsAssignedToAppointment())
                                    .Select(ad => ad.Signer.Id)
                                    .Union(d.Slot.Owner.Id)
                                    .Union(x.AuthorProfile.Appointment.Id)
                                    .Union(d.Signer.Id)
                                    .Distinct()
                                    .ToArray()
                        }))
            .Employee()
            .SortByStatistic();

        // Access entries are grouped by granter; each holder id is the receiving employee's id, or
        // the receiving org unit's id when no employee is set.
        yield return builder
            .Token(TokenDefinitions.AccessGranterEmployee)
            .ValuesWithHolders(document =>
                document
                    .GetEmployeeAccessList()
                    .GroupBy(slot => slot.Granter, slot => slot)
                    .Select(x =>
                        new ValueWithHolders<Employee>
                        {
                            Value = x.Key,
                            Holders = x.Select(holder => holder.ReceiverEmployee?.Id ?? holder.ReceiverOrgUnit.Id).ToArray()
                        }))
            .Employee()
            .SortByStatistic();

        yield return builder
            .Token(TokenDefinitions.SecurityClassification)
            .Value(x => x.SecurityClassification)
            .Enum();

        yield return builder
            .Token(TokenDefinitions.SecurityClassificationNumber)
            .Value(x => x.SecurityClassificationNumber);

        // The six "last ... time" tokens share one shape: a keyword date for filtering, plus a
        // non-keyword number from GetSortOrder that drives the descending sort.
        yield return builder
            .Token(TokenDefinitions.LastApprovementDelegationTime)
            .ValuesWithHolders(GetLastApprovementDelegationTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastImplementationDelegationTime)
            .ValuesWithHolders(GetLastImplementationDelegationTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastApprovementTime)
            .ValuesWithHolders(GetLastApprovementTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastImplementationTime)
            .ValuesWithHolders(GetLastImplementationTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastApprovementDeliveryTime)
            .ValuesWithHolders(GetLastApprovementDeliveryTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastImplementationDeliveryTime)
            .ValuesWithHolders(GetLastImplementationDeliveryTimeValues)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.LastEditTime)
            .Value(GetLastDocumentEditTime)
            .DateTime(
                x => x,
                true)
            .Number(
                x => x.GetSortOrder(),
                false)
            .SortByNumberValue(SortDirection.Descending);

        yield return builder
            .Token(TokenDefinitions.DocumentTypeHint)
            .Value(x => x.Type.GetDocumentTypeHint(x));

        yield return builder
            .Token(TokenDefinitions.ApprovementStateDate)
            .Value(GetApprovementStateDate);

        // KnownEnumValues is applied on top of Enum for this token only.
        yield return builder
            .Token(TokenDefinitions.DeadlinePostponement)
            .ValuesWithHolders(GetDeadlinePostponement)
            .Enum()
            .KnownEnumValues();
    }

    /// <summary>
    /// Turns each key/value pair from GetDeadlinePostponementHolders into a postponement state with
    /// its holders, and materialises the list.
    /// </summary>
    private IEnumerable<ValueWithHolders<DeadlinePostponementState>>
        GetDeadlinePostponement(Document document)
    {
        return document.GetDeadlinePostponementHolders()
            .Select(x =>
                new ValueWithHolders<DeadlinePostponementState>
                {
                    Value = x.Key,
                    Holders = x.Value
                })
            .ToList();
    }

    /// <summary>
    /// Builds the full-text value: number, title, text and, when the document implements
    /// IHavePurchasingId, its purchasing id. Null or empty parts are dropped before joining with
    /// single spaces, so a document with no text yields just number and title.
    /// </summary>
    private string GetText(Document document)
    {
        var values = new List<string>
        {
                document.Number.ToString(),
                document.Title,
                document.Text
        };

        if (document is IHavePurchasingId havePurchasing)
        {
            values.Add(havePurchasing.PurchasingId);
        }

        return values
            .Where(x => !x.IsNullOrEmpty())
            .ToSeparatedString(" ");
    }

    /// <summary>
    /// The appointment's OrgUnit always comes first; OperationOrgUnit is added only when != reports
    /// it differs, so equal units are not indexed twice.
    /// </summary>
    private List<OrgUnit> GetAuthorOrgUnits(Document document)
    {
        var result = new List<OrgUnit>();
        var appointment = document.AuthorProfile.Appointment;

        result.Add(appointment.OrgUnit);

        if (appointment.OperationOrgUnit != appointment.OrgUnit)
        {
            result.Add(appointment.OperationOrgUnit);
        }

        return result;
    }

    /// <summary>
    /// Entries from the service are grouped by Holder, and each group keeps its latest DateTime;
    /// since GroupBy never yields an empty group, Last() always has an element. With entries at
    /// 10:00 and 12:00 for one holder, that holder gets 12:00.
    /// </summary>
    private List<ValueWithHolders<DateTime>> GetLastApprovementDeliveryTimeValues(Document document)
    {
        return _documentMiscService.GetLastApprovementDeliveryTimeValues(document)
            .GroupBy(x => x.Holder)
            .Select(x =>
                new ValueWithHolders<DateTime>
                {
                    Value = x.OrderBy(s => s.DateTime).Last().DateTime,
                    Holders = x.Key
                })
            .ToList();
    }

    /// <summary>
    /// Same grouping as the delivery-time helper; MaxBy picks the entry with the latest DateTime in
    /// each holder group.
    /// </summary>
    private List<ValueWithHolders<DateTime>> GetLastApprovementTimeValues(Document document)
    {
        return _documentMiscService.GetLastApprovementTimeValues(document)
            .GroupBy(x => x.Holder)
            .Select(x =>
                new ValueWithHolders<DateTime>
                {
                    Value = x.MaxBy(s => s.DateTime).DateTime,
                    Holders = x.Key
                })
            .ToList();
    }

    /// <summary>
    /// Each holder group keeps the DateTime of its latest delegation entry.
    /// </summary>
    private List<ValueWithHolders<DateTime>> GetLastApprovementDelegationTimeValues(Document document)
    {
        return _documentMiscService.GetLastApprovementDelegationTimeValues(document)
            .GroupBy(x => x.Holder)
            .Select(x =>
                new ValueWithHolders<DateTime>
                {
                    Value = x.MaxBy(d => d.DateTime).DateTime,
                    Holders = x.Key
                })
            .ToList();
    }

    /// <summary>
    /// For a draft, the newest history entry whose command is EditDocumentCommand gives the time,
    /// and CreateDate is the fallback when no such entry exists; documents in any other state get
    /// CreateDate.
    /// </summary>
    private DateTime GetLastDocumentEditTime(Document document)
    {
        if (document.State == DocumentState.Draft)
        {
            // History is sorted newest first, so FirstOrDefault returns the latest edit and not
            // the earliest.
            var editDocumentCommandInHistory = document.History
                .OrderByDescending(x => x.Date)
                .FirstOrDefault(x => x.Command is EditDocumentCommand);

            if (editDocumentCommandInHistory is not null)
            {
                return editDocumentCommandInHistory.Date;
            }

            return document.CreateDate;
        }

        if (document.IsCorrected())
        {
            return document.CreateDate;
        }

        return document.CreateDate;
    }

    /// <summary>
    /// Maps each pair from GetPredeadlinesHolders to a date with its holders; the token built from
    /// it declares no storage forms of its own.
    /// </summary>
    private List<ValueWithHolders<DateTime>> GetPredeadlineValues(Document document)
    {
        return document
            .GetPredeadlinesHolders()
            .Select(x =>
                new ValueWithHolders<DateTime>
                {
                    Value = x.Key,
                    Holders = x.Value
                })
            .ToList();
    }

    /// <summary>
    /// Maps each pair from GetDeadlinesHolders to a date with its holders, which feeds the Deadline
    /// token's date, string and terms.
    /// </summary>
    private List<ValueWithHolders<DateTime>> GetDeadlineValues(Document document)
    {
        return document
            .GetDeadlinesHolders()
            .Select(x =>
                new ValueWithHolders<DateTime>
                {
                    Value = x.Key,
                    Holders = x.Value
                })
            .ToList();
    }

    /// <summary>
    /// Создает экземпляр <see cref="DocumentPropertiesComponentDefinition"/>.
    /// </summary>
    public DocumentPropertiesComponentDefinition(
        TokenDefinitionProvider tokenDefinitions,
        DocumentMiscService documentMiscService
    )
        : base(tokenDefinitions)
    {
        // Stored for the approvement time helpers, which run only when the builder enumerates the
        // token definitions.
        _documentMiscService = documentMiscService;
    }
}
