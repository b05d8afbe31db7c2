/*
 * Exposes the current user's declension corrections over HTTP: listing phrase and name-part
 * corrections, fetching one correction or a proposal, and saving or removing a correction. Each
 * action builds a query or command DTO, stamps it with the current user's aggregated profile id,
 * and passes it to IUserViewService.ExecuteQuery or ExecuteCommand with the request's cancellation
 * token. The untyped service result is then cast to the DTO type the action returns. The actions
 * keep no state between calls, so they can be called in any order.
 */
using Demands.Application.Public.View;
using Solo.Butler.Authorization;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Web.Controllers
{
    /// <summary>
    /// Every action below is reached as api/v2/declension/{ActionName} because each uses the
    /// [action] route token, and AuthorizeRoles("Admin") applies to the whole controller.
    /// </summary>
    [Route("api/v2/declension")]
    [AuthorizeRoles("Admin")]
    public class DeclensionViewController : BaseViewController, IViewController
    {
        /// <summary>
        /// Runs every query and command this controller issues.
        /// </summary>
        private readonly IUserViewService _userViewService;

        /// <summary>
        /// The user is looked up through the static Service locator on each access rather than
        /// injected, so each action reads the user of the current call when it builds its DTO.
        /// </summary>
        private User User => Service<IUserService>.GetInstance().User;

        public DeclensionViewController(IUserViewService userViewService)
        {
            _userViewService = userViewService;
        }

        /// <summary>
        /// Получить все результаты по фразе
        /// </summary>
        /// <param name="ct">Токен отмены запроса</param>
        /// <returns>Список результатов по фразе</returns>
        [HttpGet]
        [Route("[action]")]
        public async Task<List<DeclensionCorrectionViewDTO>> GetAllPhraseCorrections(CancellationToken ct = default)
        {
            // The service result must already be a List of DeclensionCorrectionViewDTO or the cast
            // throws InvalidCastException; ToList then hands back a new list built from it rather
            // than the service's own instance.
            return ((List<DeclensionCorrectionViewDTO>)await _userViewService.ExecuteQuery(
                    new GetAllPhraseDeclensionCorrectionsQueryViewDTO
                    {
                        ProfileId = User.AggregatedProfile.Id
                    },
                    ct))
                .ToList();
        }

        /// <summary>
        /// Получить все результаты по фамилии, имени, отчеству
        /// </summary>
        /// <param name="ct">Токен отмены запроса</param>
        /// <returns>Список результатов по фамилии, имени, отчеству</returns>
        [HttpGet]
        [Route("[action]")]
        public async Task<List<DeclensionCorrectionViewDTO>> GetAllNamePartCorrections(CancellationToken ct = default)
        {
            // Same cast-and-copy pattern as GetAllPhraseCorrections, but the query asks for
            // surname, first name and patronymic corrections.
            return ((List<DeclensionCorrectionViewDTO>)await _userViewService.ExecuteQuery(
                    new GetAllNamePartDeclensionCorrectionsQueryViewDTO
                    {
                        ProfileId = User.AggregatedProfile.Id
                    },
                    ct))
                .ToList();
        }

        /// <summary>
        /// Получить результат
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="ct">Токен отмены запроса</param>
        /// <returns>Сформированная фраза</returns>
        [HttpGet]
        [Route("[action]")]
        public async Task<DeclensionCorrectionViewDTO> GetCorrection(Guid id, CancellationToken ct = default)
        {
            // The profile id is sent along with the correction id, so the query receives both
            // values.
            return (DeclensionCorrectionViewDTO)await _userViewService.ExecuteQuery(
                new GetDeclensionCorrectionQueryViewDTO
                {
                    DeclensionCorrectionId = id,
                    ProfileId = User.AggregatedProfile.Id
                },
                ct);
        }

        /// <summary>
        /// Получить предложенную фразу
        /// </summary>
        /// <param name="textType">Тип текста</param>
        /// <param name="text">Начальный текст</param>
        /// <param name="ct">Токен отмены запроса</param>
        /// <returns>Предложенная фраза</returns>
        [HttpGet]
        [Route("[action]")]
        public async Task<DeclensionCorrectionViewDTO> GetProposal(
            TextType textType,
            string text,
            CancellationToken ct = default)
        {
            // textType and text come from the query string and are passed through as given, so a
            // missing text reaches the query as null.
            return (DeclensionCorrectionViewDTO)await _userViewService.ExecuteQuery(
                new GetDeclensionProposalQueryViewDTO
                {
                    TextType = textType,
                    Text = text,
                    ProfileId = User.AggregatedProfile.Id
                },
                ct);
        }

        /// <summary>
        /// Сохранить результат
        /// </summary>
        /// <param name="correction">Результат</param>
        /// <param name="ct">Токен отмены запроса</param>
        [HttpPost]
        [Route("[action]")]
        public async Task<DeclensionCorrectionViewDTO> SaveCorrection(DeclensionCorrectionViewDTO correction, CancellationToken ct = default)
        {
            // The saved correction comes from the command result rather than from the posted
            // input, so it can differ from what the client sent.
            return (DeclensionCorrectionViewDTO)await _userViewService.ExecuteCommand(
                new SaveDeclensionCorrectionCommandViewDTO
                {
                    DeclensionCorrection = correction,
                    ProfileId = User.AggregatedProfile.Id
                },
                ct);
        }

        /// <summary>
        /// Удалить результат
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="ct">Токен отмены запроса</param>
        [HttpDelete]
        [Route("[action]")]
        public async Task<DeclensionCorrectionViewDTO> RemoveCorrection(Guid id, CancellationToken ct = default)
        {
            // Removal goes through ExecuteCommand like saving, and whatever the command returns is
            // cast to a correction DTO.
            return (DeclensionCorrectionViewDTO)await _userViewService.ExecuteCommand(
                new RemoveDeclensionCorrectionCommandViewDTO
                {
                    DeclensionCorrectionId = id,
                    ProfileId = User.AggregatedProfile.Id
                },
                ct);
        }
    }
}
