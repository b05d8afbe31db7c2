using System.Net.Http;

namespace Demands.Mobile.Common
{
    internal class DefaultRequestObserver : IRequestObserver
    {
        /// <summary> переделать исключение HttpRequestException так, чтобы оно выводило сообщение и для всех остальных статусов ошибкок, а не только для отправленных проектом Demands</summary>
        /// <param name="res"> ответ </param>
        /// <param name="ex"> исключение </param>
        /// <param name="responseMessageStringContent"> тело ответа </param>
        public string BuildHttpExceptionMessage(HttpResponseMessage res, HttpRequestException ex, string responseMessageStringContent)
        {
            // Only the exception's own message is returned. The response and its body are ignored,
            // so the status text is not added for any status.
            return ex.Message;
        }
    }
}
