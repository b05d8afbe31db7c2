/*
 * Wraps the section area of the mobile API. Each call POSTs its options DTO as JSON to
 * section/<method name> and returns the deserialized list of documents or token groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Search;

namespace Demands.Mobile.Serivces;

public class SectionClientMobileService : ClientMobileService
{
    /// <summary>
    /// Routes are built from this value plus nameof the calling method, so renaming a method here
    /// changes the URL it calls.
    /// </summary>
    protected override string Area { get { return "section"; } }

    public SectionClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    public async Task<List<DocumentListItemMobileDTO>> SearchDocuments(ListSearchOptionsMobileDTO dto)
    {
        return await Context.SafePostJsonAsync<List<DocumentListItemMobileDTO>>($"{Area}/{nameof(SearchDocuments)}", dto);
    }


    public async Task<List<TokenGroupMobileDTO>> SearchTokens(TokenSearchOptionsMobileDTO dto)
    {
        return await Context.SafePostJsonAsync<List<TokenGroupMobileDTO>>($"{Area}/{nameof(SearchTokens)}", dto);
    }

    public async Task<List<TokenGroupMobileDTO>> GetTabSuggestedTokens(GetTabSuggestedTokensMobileDTO dto)
    {
        return await Context.SafePostJsonAsync<List<TokenGroupMobileDTO>>($"{Area}/{nameof(GetTabSuggestedTokens)}", dto);
    }


}
