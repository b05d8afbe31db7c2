/*
 * Builds query strings for recipient and employee autocomplete lookups and sends them through the
 * shared Context as GET requests; one generic lookup is sent as a POST instead. Each lookup method
 * puts its scalar arguments into a dictionary and encodes them with QueryBuilder.GetQueryString.
 * It then calls AddItemIds to append the id lists. Finally it builds the path from Area and its
 * own method name via nameof. Because the path comes from nameof, renaming a lookup method changes
 * the endpoint it calls. The class keeps no state of its own beyond what the base class holds.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Demands.Mobile.Common;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Autocompletes;
using Demands.Mobile.DTO.Discussion;
using Demands.Mobile.DTO.Employee;
using System;
using System.Linq;

namespace Demands.Mobile.Serivces;

/// <summary>
/// Recipient and employee lookups under the "autocompletes" area. Extra ids go into the query as
/// repeated keys.
/// </summary>
public class AutocompleteClientMobileService : ClientMobileService
{
    /// <summary>
    /// Every path below begins with this value, for example "autocompletes/DocumentReceivers".
    /// </summary>
    protected override string Area => "autocompletes";

    /// <summary>
    /// Only hands the shared context to the base class; every request in this class goes out
    /// through Context.
    /// </summary>
    public AutocompleteClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    /// <summary>
    /// For example, idsToRemove [r1] and itemsIds null give the encoded profileId, term and
    /// documentTypeId pairs followed by "&amp;idsToRemove=r1".
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>> DocumentReceivers(
        Guid profileId, string term, Guid documentTypeId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(documentTypeId), documentTypeId.ToString() }
        };

        // The id lists are appended after encoding, because a dictionary cannot hold repeated
        // keys.
        var rawQuery = QueryBuilder.GetQueryString(parameters);
        // AddItemIds appends itemsIds pairs first and idsToRemove pairs after them, so the
        // finished query keeps that order.
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        // The endpoint segment comes from nameof, so it is always the literal "DocumentReceivers".
        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>>(
            $"{Area}/{nameof(DocumentReceivers)}?{rawQuery}"
        );
    }


    /// <summary>
    /// Unlike DocumentDelegationApprovers, this method sends routeId under its own parameter name.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>> DocumentPreapprovers(
        Guid profileId, string term, Guid demandId, Guid routeId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(demandId), demandId.ToString() },
            { nameof(routeId), routeId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>>(
            $"{Area}/{nameof(DocumentPreapprovers)}?{rawQuery}"
        );
    }


    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>> DocumentDelegationApprovers(
        Guid profileId, string term, Guid demandId, Guid approvementSlotId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        // The slot id goes out under the key "routeId", which is the name the server endpoint
        // reads.
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(demandId), demandId.ToString() },
            { "routeId", approvementSlotId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>>(
            $"{Area}/{nameof(DocumentDelegationApprovers)}?{rawQuery}"
        );
    }

    /// <summary>
    /// Builds the same query shape as DocumentPreapprovers; only the endpoint name differs.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>> DocumentEscalationApprovers(
    Guid profileId, string term, Guid demandId, Guid routeId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(demandId), demandId.ToString() },
            { nameof(routeId), routeId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>>(
            $"{Area}/{nameof(DocumentEscalationApprovers)}?{rawQuery}"
        );
    }

    /// <summary>
    /// No profileId is sent here, and the result items are EmployeeDetailsMobileDTO instead of
    /// AppointmentMobileDTO.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<EmployeeDetailsMobileDTO>>> DocumentAccessReceivers(
        string term, Guid demandId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(term), term },
            { nameof(demandId), demandId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<EmployeeDetailsMobileDTO>>>(
            $"{Area}/{nameof(DocumentAccessReceivers)}?{rawQuery}"
        );
    }

    /// <summary>
    /// With itemsIds null, AddItemIds returns the query unchanged, so the request carries only the
    /// encoded term.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<EmployeeDetailsMobileDTO>>> ImpersonationEmployees(
        string term, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(term), term }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        // This lookup has no exclusion list, so only itemIds are appended.
        rawQuery = AddItemIds(rawQuery, null, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<EmployeeDetailsMobileDTO>>>(
            $"{Area}/{nameof(ImpersonationEmployees)}?{rawQuery}"
        );
    }

    /// <summary>
    /// Автокомплит для получателей комментария.
    /// Получить варианты получателей для комментария к документу.
    /// </summary>
    /// <param name="profileId"></param>
    /// <param name="term"></param>
    /// <param name="documentId"></param>
    /// <param name="quoteId"></param>
    /// <param name="idsToRemove"></param>
    /// <param name="itemsIds"></param>
    /// <returns></returns>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<DiscussionMessageReceiverMobileDTO>>> CommentReceivers(
        Guid profileId, string term, Guid documentId, Guid? quoteId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        // With no value, quoteId.ToString() gives an empty string, so the key is still sent.
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(documentId), documentId.ToString() },
            { nameof(quoteId), quoteId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        // Same request pattern as the other lookups; the result is held in a local variable only
        // to be returned as is.
        var response = await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<DiscussionMessageReceiverMobileDTO>>>(
            $"{Area}/{nameof(CommentReceivers)}?{rawQuery}"
        );

        return response;
    }

    /// <summary>
    /// Follows the same pattern as DocumentReceivers, keyed by documentId instead of
    /// documentTypeId.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>> DocumentRevokableAcquaintanceReceivers(
        Guid profileId, string term, Guid documentId, List<Guid> idsToRemove, List<Guid> itemsIds = null)
    {
        var parameters = new Dictionary<string, string>()
        {
            { nameof(profileId), profileId.ToString() },
            { nameof(term), term },
            { nameof(documentId), documentId.ToString() }
        };

        var rawQuery = QueryBuilder.GetQueryString(parameters);
        rawQuery = AddItemIds(rawQuery, idsToRemove, itemsIds);

        return await Context.SafeGetJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<AppointmentMobileDTO>>>(
            $"{Area}/{nameof(DocumentRevokableAcquaintanceReceivers)}?{rawQuery}"
        );
    }

    /// <summary>
    /// Generic lookup. The query goes in a POST body instead of the URL.
    /// </summary>
    public async Task<AutocompleteQueryResult<AutocompleteMobileItem<TMobileDTO>>> Get<TMobileDTO>(
        AutocompleteQueryMobileDTO query)
        where TMobileDTO : MobileDTO
    {
        // TMobileDTO only selects how the response items are deserialized; the request body is the
        // query DTO unchanged, posted to "autocompletes/Get".
        return await Context.SafePostJsonAsync<AutocompleteQueryResult<AutocompleteMobileItem<TMobileDTO>>>(
            $"{Area}/{nameof(Get)}",
            query
        );
    }

    /// <summary>
    /// Adds each id as its own repeated key. For example, "term=a" with itemIds [g1, g2] becomes
    /// "term=a&amp;itemsIds=g1&amp;itemsIds=g2".
    /// </summary>
    private static string AddItemIds(string query, List<Guid> idsToRemove = null, List<Guid> itemIds = null)
    {
        // A non-null itemIds list is always joined, even when empty, which leaves a trailing "&".
        if (itemIds != null)
        {
            // A Guid's default ToString gives 32 hex digits with hyphens, which UrlEncode leaves
            // as is, and "itemsIds" encodes to itself. An empty itemIds list makes
            // additionalParameters an empty string.
            var additionalParameters = string.Join("&", itemIds.Select(x =>
                $"{HttpUtility.UrlEncode("itemsIds")}={HttpUtility.UrlEncode(x.ToString())}"));

            // If the incoming query is empty, Join still inserts the separator, so the result
            // starts with "&". For example, "" with [g1] gives "&itemsIds=g1", and "term=a" with
            // [] gives "term=a&".
            query = string.Join("&", query, additionalParameters);
        }

        // idsToRemove is appended only when it has at least one element.
        if (idsToRemove != null && idsToRemove.Any())
        {
            // Builds the same key=value form as the itemsIds block, using the key "idsToRemove".
            var additionalParameters = string.Join("&", idsToRemove.Select(x =>
                $"{HttpUtility.UrlEncode("idsToRemove")}={HttpUtility.UrlEncode(x.ToString())}"));

            // This block runs after the itemsIds block, so exclusion ids always follow the item
            // ids. For example, "term=a" with itemIds [g1] and idsToRemove [r1] gives
            // "term=a&itemsIds=g1&idsToRemove=r1".
            query = string.Join("&", query, additionalParameters);
        }

        // When itemIds is null and idsToRemove is null or empty, the query string is returned
        // exactly as it came in.
        return query;
    }
}
