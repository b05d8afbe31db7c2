using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Mobile.Common;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Queries;
using Demands.Mobile.DTO.Signatures;

namespace Demands.Mobile.Serivces;

/// <summary>
/// Document calls under the "documents" area.
/// </summary>
public class DocumentDetailsClientMobileService : ClientMobileService
{
    protected override string Area => "documents";

    public DocumentDetailsClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    public async Task<DocumentDetailsMobileDTO> GetDetails(Guid id)
    {
        var parameters = new Dictionary<string, string>()
        {
            {nameof(id), id.ToString()}
        };

        // The id travels in the query string under the key "id".
        var query = QueryBuilder.GetQueryString(parameters);

        return await Context.SafeGetJsonAsync<DocumentDetailsMobileDTO>(
            $"{Area}/{nameof(GetDetails)}?{query}"
        );
    }

    /// <summary>
    /// Получить описания блоков подписания задачи согласования, после того, как она была выполнена.
    /// Ключи словаря:
    ///     Signed - блок успешно подписанных участников
    ///     NotSigned - блок всех остальных участников.
    ///     Они должны быть отображены в разных цветах.
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotMobileDTO>>> GetSignatureSlotLists(GetSignatureSlotListsMobileDTO dto)
    {
        return await Context.SafePostJsonAsync<Dictionary<SignatureSlotListType, List<BaseSignatureSlotMobileDTO>>>($"{Area}/{nameof(GetSignatureSlotLists)}", dto);
    }

    /// <summary>
    /// Отмечает документ как просмотренный конкретным профилем.
    /// Вызывается автоматически при открытии любой вкладки документа кроме Details
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task OnGet(Guid id)
    {
        var parameters = new Dictionary<string, string>()
        {
            {nameof(id), id.ToString()}
        };

        var query = QueryBuilder.GetQueryString(parameters);

        // Posts with no body; the id goes in the query string only.
        await Context.SafePostJsonAsync($"{Area}/{nameof(OnGet)}?{query}");
    }

    /// <summary>
    /// Получить DTO с блоками истории.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<List<DocumentHistoryItemMobileDTO>> GetHistory(Guid id)
    {
        var parameters = new Dictionary<string, string>()
        {
            {nameof(id), id.ToString()}
        };

        var query = QueryBuilder.GetQueryString(parameters);

        return await Context.SafeGetJsonAsync<List<DocumentHistoryItemMobileDTO>>(
            $"{Area}/{nameof(GetHistory)}?{query}"
        );
    }

    /// <summary>
    /// Выполнить команду над документом
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task ExecuteCommand(DocumentCommandMobileDTO dto)
    {
        // Nothing is returned. Any result of the command has to be read again, for example through
        // GetDetails or GetHistory.
        await Context.SafePostJsonAsync($"{Area}/{nameof(ExecuteCommand)}", dto);
    }

    /// <summary>
    /// Быстрое выполнение запросов к БД документа без необходимости напрямую взаимодействовать с репликой.
    /// Дополнительно к описанию метода в DTO:
    /// --Документ и профиль указываются слева для удобства (обязательные поля)
    /// query db.document[@document]
    /// @document.id == 123 && /* Задали документ по id=123 */ @profile == 1 /* Задали профиль с id=1
    ///   /* Вывести данные из PWC_DOCUMENTS */
    ///   select
    ///	    @document.Number as DocNum,
    ///	    @document.ExternalId as ExternalId,
    ///	    @document.Name as DocName,
    ///	    @document.State as DocState ;
    ///     
    ///	  /* Вывести данные из PWC_VERSIONS */
    ///   from @document.PrimaryViews as pv where pv.Id == @document.PrimaryViewId
    ///	  select
    ///	    pv.BarCode as PV_Barcode,
    ///	    pv.Date as PV_DocDate;
    /// end -- конец блока
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<T> ExecuteQuery<T>(DocumentQueryMobileDTO request)
    {
        // T must match the shape of the result the server returns for this query.
        return await Context.SafePostJsonAsync<T>($"{Area}/{nameof(ExecuteQuery)}", request);
    }

    /// <summary>
    /// <inheritdoc cref="ExecuteQuery{T}"/>
    /// Скачать файл, возвращённый API
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<byte[]> ExecuteQueryDownload(DocumentQueryMobileDTO request)
    {
        // Uses the same ExecuteQuery endpoint, but reads the response as a file instead of JSON.
        // Only the bytes are returned, and the file metadata is dropped.
        var response = await Context.DownloadPostAsync($"{Area}/{nameof(ExecuteQuery)}", request);
        return response.Value;
    }
}
