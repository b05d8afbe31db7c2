/*
 * HTTP API under api/v2/user for the signed-in user's own profile. It covers fetching the user
 * with mode headers, profile history, settings, feedback, notification subscriptions, password
 * rules, and generic query and command execution. Each typed action builds a query or command view
 * DTO and stamps ProfileId from the current user's aggregated profile. It passes the DTO to
 * IUserViewService and casts the object result to the expected DTO. The generic ExecuteQuery and
 * ExecuteCommand actions take a DTO bound by RequestModelBinder and pass it through. A query
 * result that is an AttachmentFile is streamed back as a file with Content-Disposition and
 * X-FileId headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Public.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Common.Extensions;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace Demands.Web.Controllers
{
    /// <summary>
    /// Контроллер пользователей
    /// </summary>
    [Route("api/v2/user")]
    public sealed class UserViewController : BaseViewController, IViewController
    {
        private readonly IUserViewService _userViewService;
        /// <summary>
        /// Read only for TestMode, which is echoed in the X-TestMode header.
        /// </summary>
        private readonly DemandsConfiguration _config;
        /// <summary>
        /// Only UseFakes is read, to tell the client that fake digital signatures are in use.
        /// </summary>
        private readonly DigitalSignatureConfiguration _digitalSignatureConfiguration;
        private readonly IUserService _userService;
        /// <summary>
        /// Supplies the password rules returned by GetPasswordRequirements.
        /// </summary>
        private readonly IOptions<IdentityOptions> _identityOptions;

        /// <summary>
        /// .ctor
        /// </summary>
        public UserViewController(IUserViewService userViewService, DemandsConfiguration config,
            DigitalSignatureConfiguration digitalSignatureConfiguration, IUserService userService,
            IOptions<IdentityOptions> identityOptions)
        {
            _userViewService = userViewService;
            _config = config;
            _digitalSignatureConfiguration = digitalSignatureConfiguration;
            _userService = userService;
            _identityOptions = identityOptions;
        }

        /// <summary>
        /// Get
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Get")]
        public async Task<ActionResult<UserViewDTO>> Get(CancellationToken ct)
        {
            // The headers are set before the user check, so even a 204 response carries the
            // test-mode, impersonation and fake-signature flags.
            Response.Headers["X-TestMode"] = _config.TestMode.ToString();
            var impersonationMode = _userViewService.GetImpersonationMode();
            // X-ImpersonationMode is added only when the service reports a mode; clients should
            // read a missing header as no impersonation.
            if (!impersonationMode.IsNullOrEmpty())
                Response.Headers["X-ImpersonationMode"] = impersonationMode;
            if (_digitalSignatureConfiguration.UseFakes)
                Response.Headers["X-UseFakeDigitalSignature"] = true.ToString();

            // With no current user the action answers 204 No Content instead of a DTO.
            if (_userService.User == null)
                return NoContent();
            var query = new GetUserQueryViewDTO
            {
                ProfileId = _userService.User.AggregatedProfile.Id
            };
            // The cast throws InvalidCastException if the service returns anything other than a
            // UserViewDTO.
            return (UserViewDTO)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// История изменений
        /// </summary>
        /// <param name="ct">Cancellation Token</param>
        [HttpGet]
        [Route("GetHistory")]
        public async Task<List<ProfileHistoryItemViewDTO>> History(Guid tabId, int? skip, int? count,
            CancellationToken ct)
        {
            // Null skip and count values are passed through unchanged.
            var query = new GetProfileHistoryQueryViewDTO { TabId = tabId, Count = count, Skip = skip };
            // ProfileId comes from the current user, not from the request, so the query always
            // targets the caller's own profile.
            query.ProfileId = _userService.User.AggregatedProfile.Id;

            return (List<ProfileHistoryItemViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Отправка обратной связи
        /// </summary>
        /// <param name="ct">Cancellation Token</param>
        [HttpPost]
        [AuthorizeImpersonation]
        [Route("SendFeedback")]
        public async Task SendFeedback(CancellationToken ct = default(CancellationToken))
        {
            // The whole body is taken as plain text, not JSON, and becomes the message verbatim;
            // an empty body gives an empty message.
            var stream = new StreamReader(HttpContext.Request.Body);
            var message = await stream.ReadToEndAsync();
            var dto = new SendUserFeedbackCommandViewDTO {Message = message};
            dto.ProfileId = _userService.User.AggregatedProfile.Id;

            await _userViewService.ExecuteCommand(dto, ct);
        }

        /// <summary>
        /// Пометить историю как прочитанную
        /// </summary>
        /// <param name="ct">Cancellation Token</param>
        [HttpPost]
        [AuthorizeImpersonation]
        [Route("MarkHistoryAsRead")]
        public async Task MarkHistoryAsRead(CancellationToken ct = default(CancellationToken))
        {
            var dto = new MarkProfileHistoryAsReadCommandViewDTO();
            dto.ProfileId = _userService.User.AggregatedProfile.Id;

            await _userViewService.ExecuteCommand(dto, ct);
        }

        /// <summary>
        /// Закрыть уведомления из агента
        /// </summary>
        /// <param name="ct">Cancellation Token</param>
        [HttpPost]
        [AuthorizeImpersonation]
        [Route("CloseAgentNotifications")]
        public async Task CloseAgentNotifications(CancellationToken ct = default(CancellationToken))
        {
            var dto = new CloseUserAgentNotificationsCommandViewDTO();
            dto.ProfileId = _userService.User.AggregatedProfile.Id;

            await _userViewService.ExecuteCommand(dto, ct);
        }

        /// <summary>
        /// Подписаться на уведомления
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="ct">Cancellation Token</param>
        [HttpPost]
        [Route("SubscribeToNotifications")]
        public async Task SubscribeToNotifications([FromBody] SubscribeToNotificationsViewDTO dto,
            CancellationToken ct = default(CancellationToken))
        {
            var command = new SubscribeToNotificationsCommandViewDTO();
            command.ProfileId = _userService.User.AggregatedProfile.Id;
            // The client's Token is stored as the notification agent instance id for the caller's
            // profile.
            command.NotificationAgentInstanceId = dto.Token;

            await _userViewService.ExecuteCommand(command, ct);
        }

        /// <summary>
        /// Настройки пользователя
        /// </summary>
        /// <param name="ct">Cancellation Token</param>
        [HttpGet]
        [Route("GetSettings")]
        public async Task<UserSettingsViewDTO> GetSettings(CancellationToken ct = default(CancellationToken))
        {
            var dto = new GetUserSettingsQueryViewDTO();
            dto.ProfileId = _userService.User.AggregatedProfile.Id;

            return (UserSettingsViewDTO)await _userViewService.ExecuteQuery(dto, ct);
        }

        /// <summary>
        /// Требования к составу пароля
        /// </summary>
        /// <returns>Возвращает требования к паролю</returns>
        [HttpGet]
        [Route("GetPasswordRequirements")]
        [AllowAnonymous]
        public PasswordRequirementsViewDTO GetPasswordRequirements()
        {
            // The server's Identity password options are exposed so a client can check the same
            // rules. Because the action is anonymous, this works before sign-in.
            var opts = _identityOptions.Value.Password;
            return new PasswordRequirementsViewDTO()
            {
                RequireDigit = opts.RequireDigit,
                RequiredLength = opts.RequiredLength,
                RequireLowercase = opts.RequireLowercase,
                RequireUppercase = opts.RequireUppercase,
                RequiredUniqueChars = opts.RequiredUniqueChars,
                RequireNonAlphanumeric = opts.RequireNonAlphanumeric
            };
        }

        /// <summary>
        /// Настройки пользователя
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="ct">Cancellation Token</param>
        [HttpPost]
        [AuthorizeImpersonation]
        [Route("UpdateSettings")]
        public async Task UpdateSettings(UserSettingsViewDTO dto, CancellationToken ct = default(CancellationToken))
        {
            // Only these two settings are copied from the incoming DTO; any other values it
            // carries are ignored.
            var command = new UpdateUserSettingsCommandViewDTO
            {
                NotificationDisabledDocumentTypes = dto.NotificationDisabledDocumentTypes,
                NotificationBehavior = dto.NotificationBehavior
            };
            command.ProfileId = _userService.User.AggregatedProfile.Id;

            await _userViewService.ExecuteCommand(command, ct);
        }

        #region Overrided Methods

        /// <summary>
        /// Выполняет указанный запрос
        /// </summary>
        [HttpPost]
        [Route("ExecuteQuery")]
        public async Task<object> ExecuteQuery([FromQuery][ModelBinder(BinderType = typeof(RequestModelBinder))] QueryViewDTO dto, CancellationToken ct)
        {
            // Results other than an AttachmentFile are returned as they are.
            var result = await _userViewService.ExecuteQuery(dto, ct);
            if (!(result is Core.Model.AttachmentFile attachmentFile))
                return result;

            // Escaping lets non-ASCII names fit in a header; "a b.pdf" becomes "a%20b.pdf", and
            // Cyrillic letters become percent-encoded UTF-8. Inline asks the browser to display
            // the file rather than save it.
            var contentDisposition = new System.Net.Mime.ContentDisposition
            {
                FileName = Uri.EscapeDataString(attachmentFile.FileName),
                Inline = true
            };
            Response.Headers["Content-Disposition"] = contentDisposition.ToString();
            // Hyphens are stripped from the id's string form, so "0f8fad5b-d9cb-469f" would be
            // sent as "0f8fad5bd9cb469f".
            Response.Headers["X-FileId"] = attachmentFile.Id.ToString().Replace("-", "");

            return File(attachmentFile.FileStream, attachmentFile.GetContentType());
        }

        /// <summary>
        /// Выполняет указанный запро. GET для возможности отключить кеширование IE в фаерволе (такие заголовки в фаервол вставляет)
        /// </summary>
        [HttpGet]
        [Route("ExecuteQuery")]
        public async Task<IActionResult> GetExecuteQuery([FromQuery][ModelBinder(BinderType = typeof(RequestModelBinder))] QueryViewDTO dto, CancellationToken ct)
        {
            // This mirrors the POST variant, but wraps non-file results in Ok because the return
            // type is IActionResult.
            var result = await _userViewService.ExecuteQuery(dto, ct);
            if (!(result is Core.Model.AttachmentFile attachmentFile))
                return Ok(result);

            var contentDisposition = new System.Net.Mime.ContentDisposition
            {
                FileName = Uri.EscapeDataString(attachmentFile.FileName),
                Inline = true
            };
            Response.Headers["Content-Disposition"] = contentDisposition.ToString();
            Response.Headers["X-FileId"] = attachmentFile.Id.ToString().Replace("-", "");

            return File(attachmentFile.FileStream, attachmentFile.GetContentType());
        }

        /// <summary>
        /// Выполняет указанное действие
        /// </summary>
        [HttpPost]
        [Route("[action]")]
        public async Task<object> ExecuteCommand([FromQuery][ModelBinder(BinderType = typeof(RequestModelBinder))] CommandViewDTO dto)
        {
            // CancellationToken.None is passed, so a client disconnect does not cancel the
            // command.
            return await _userViewService.ExecuteCommand(dto, CancellationToken.None);
        }

        #endregion Overrided Methods
    }
}
