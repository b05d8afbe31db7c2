using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Mobile.Common;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Discussion;

namespace Demands.Mobile.Serivces;

/// <summary>
/// Calls under the "discussion" area.
/// </summary>
public class DiscussionClientMobileService : ClientMobileService
{
    protected override string Area => "discussion";

    public DiscussionClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    public async Task<DiscussionSearchResultMobileDTO> Search(DiscussionSearchOptionsMobileDTO dto)
    {
        // Parameter names are literal strings here and must match the server's names.
        var parameters = new Dictionary<string, string>()
        {
            { "term", dto.Term },
            { "count", dto.Count.ToString() },
            { "skip", dto.Skip.ToString() },
            {"documentId", dto.DocumentId.ToString() },
            {"profileId", dto.ProfileId?.ToString() },
        };

        var query = QueryBuilder.GetQueryString(parameters);

        return await Context.SafeGetJsonAsync<DiscussionSearchResultMobileDTO>($"{Area}/{nameof(Search)}?{query}");
    }

    /// <summary>
    /// Создать сессию обсуждения и отправить первое сообщение.
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task<DiscussionMessageMobileDTO> SendMessage(DiscussionMessageMobileDTO dto)
    {
        // Posts the DTO and returns the message as the server sends it back.
        return await Context.SafePostJsonAsync<DiscussionMessageMobileDTO>($"{Area}/{nameof(SendMessage)}", dto);
    }

    /// <summary>
    /// Пометить сообщения как прочитанные.
    /// Сообщения помечаются как прочитанные при открытии документа и каждой страницы
    /// сессии обсуждения (вызывается из DocumentViewModel.OnLoad()).
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task MarkAsRead(MarkDiscussionMessagesAsReadMobileDTO dto)
    {
        // Nothing is read back, so the post is only checked for success.
        await Context.SafePostJsonAsync($"{Area}/{nameof(MarkAsRead)}", dto);
    }
}
