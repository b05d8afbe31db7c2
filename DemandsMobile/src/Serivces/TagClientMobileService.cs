/*
 * Adds and removes document tags through the tags area. Each route is tags/ followed by the method
 * name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Mobile.Common;
using Demands.Mobile.DTO;

namespace Demands.Mobile.Serivces;

public class TagClientMobileService : ClientMobileService
{
    protected override string Area => "tags";

    public TagClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    /// <summary>
    /// Пометить документ тегом
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task<TagMobileDTO> Add(TagMobileDTO dto)
    {
        return await Context.SafePostJsonAsync<TagMobileDTO>($"{Area}/{nameof(Add)}", dto);
    }

    /// <summary>
    /// Убрать тег с документа.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task Remove(Guid id)
    {
        var parameters = new Dictionary<string, string>()
        {
            {nameof(id), id.ToString()}
        };

        // Remove puts the id into the query string built from this one-entry dictionary. The POST
        // that follows carries no content and returns no result.
        var query = QueryBuilder.GetQueryString(parameters);

        await Context.SafePostJsonAsync($"{Area}/{nameof(Remove)}?{query}");
    }
}
