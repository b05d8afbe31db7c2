/*
 * Calls the server's user area to fetch the current user, read profile history one page at a time,
 * and mark that history as read. Each call builds a path under Area and sends it through the
 * shared Context's safe JSON helpers.
 */
using Demands.Mobile.Common;
using Demands.Mobile.DTO.User;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Demands.Mobile.Serivces;

public class UserClientMobileService : ClientMobileService
{
    public UserClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    protected override string Area => "user";

    public async Task<UserMobileDTO> Get()
        => await Context.SafeGetJsonAsync<UserMobileDTO>($"{Area}/Get");

    /// <summary>
    /// Получить историю.
    /// </summary>
    /// <param name="tabId">Идентификатор вкладки вида.</param>
    public async Task<List<ProfileHistoryItemMobileDTO>> GetHistory(Guid tabId, int? skip, int? count)
    {
        // Calling ToString on a null skip or count gives an empty string, so the key is still
        // present but has no value.
        var parameters = new Dictionary<string, string>
        {
            { nameof(tabId), tabId.ToString() },
            { nameof(skip), skip.ToString() },
            { nameof(count), count.ToString() },
        };
        var path = QueryBuilder.GetQueryString(parameters);
        // nameof keeps the action segment matched to the method name, which gives
        // "user/GetHistory?" followed by the query.
        return await Context.SafeGetJsonAsync<List<ProfileHistoryItemMobileDTO>>($"{Area}/{nameof(GetHistory)}?{path}");
    }

    /// <summary>
    /// Пометить историю прочитанной.
    /// </summary>
    public async Task MarkHistoryAsRead()
        => await Context.SafePostJsonAsync($"{Area}/{nameof(MarkHistoryAsRead)}");
}
