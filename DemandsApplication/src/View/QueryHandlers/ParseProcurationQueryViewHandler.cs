/*
 * Turns an uploaded procuration file into a preview for registration. ExecuteAsync downloads the
 * attachment by id, and Parse filters the parsed candidates one criterion at a time. The survivor
 * is mapped to a view DTO together with its default access receivers. Each filter throws a
 * ValidationException with its own message when it leaves nothing, so the order of the filters
 * decides which message the user sees. IsNewProcuration asks the procuration service whether the
 * same procuration is already registered.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.QueryHandlers.Users;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers
{
    public class ParseProcurationQueryViewHandler:QueryHandler<ParseProcurationQueryViewDTO>
    {

        private readonly IAttachmentService _attachmentService;
        private readonly IProcurationParser _procurationParser;
        private readonly IProcurationService _procurationService;
        private readonly IUserService _userService;

        public ParseProcurationQueryViewHandler(IAttachmentService attachmentService,
            IProcurationParser procurationParser,
            IUserService userService,
            IProcurationService procurationService)
        {
            _attachmentService = attachmentService;
            _procurationParser = procurationParser;
            _userService = userService;
            _procurationService = procurationService;
        }

        public override async Task<object> ExecuteAsync(ParseProcurationQueryViewDTO request, CancellationToken ct)
        {
            // A missing file id is rejected before any download is attempted.
            if (!request.ProcurationFileId.HasValue)
            {
                throw new ValidationException();
            }

            var procurationDocument = await _attachmentService.Download(request.ProcurationFileId.Value, ct);

            // The downloaded stream is disposed when this block ends, so parsing has to finish
            // inside it.
            await using (procurationDocument.FileStream)
            {
                var procuration = Parse(procurationDocument);
                

                return new ParseProcurationResultViewDTO()
                {
                    Procuration = procuration?.ToViewDTO(),
                    DefaultAccessReceivers = procuration?.GetDefaultAccessList().Select(x=>x.ToDetailsViewDTO()).ToArray()
                        ?? Array.Empty<EmployeeDetailsViewDTO>()
                };
            }
        }
        

        public Procuration? Parse(AttachmentFile procurationFile)
        {
            var parsedProcurations = _procurationParser.Parse(procurationFile.FileStream);

            if (parsedProcurations.IsEmpty())
            {
                throw new ValidationException("Неверный формат доверенности");
            }
            
            // Example: a file yields three procurations and one of them is already registered for
            // the same proxy, so two remain. If both belong to another proxy, the next check
            // throws even though they are new.
            var validNewProcurations = parsedProcurations.Where(IsNewProcuration).ToList();

            if (validNewProcurations.IsEmpty())
            {
                throw new ValidationException("Данная доверенность уже зарегистрирована");
            }
            
            var currentEmployee = _userService.User.RealEmployee;
            var procurationsOfCurrentProxy = validNewProcurations.Where(x => x.Proxy == currentEmployee).ToList();

            if (procurationsOfCurrentProxy.IsEmpty())
            {
                throw new ValidationException("Вы можете зарегистрировать только свою доверенность");
            }
            
            var parsedProcurationsWithOrganizationStructure = procurationsOfCurrentProxy
                .Where(x => x.GranterOrganization != null && x.Granter != null).ToList();

            if (parsedProcurationsWithOrganizationStructure.IsEmpty())
            {
                throw new ValidationException("Доверенность выдана на юридическое лицо, которое не зарегистрировано в организационной структуре");
            }
            
            // A procuration with no expiration date is dropped. One that expires today is still
            // accepted, because the comparison is inclusive.
            var nonExpiredProcurations = parsedProcurationsWithOrganizationStructure
                .Where(x => x.ExpirationDate.HasValue && SystemTime.Today <= x.ExpirationDate.Value).ToList();

            if (nonExpiredProcurations.IsEmpty())
            {
                throw new ValidationException("Срок действия доверенности истек");
            }

            var procurationsWithAuthorities = nonExpiredProcurations
                .Where(x => x.Authorities.Any()).ToList();

            if (procurationsWithAuthorities.IsEmpty())
            {
                throw new ValidationException("Доверенность не содержит машиночитаемых полномочий");
            }
             
            // When several procurations pass every filter, only the first in parser order is
            // returned.
            return procurationsWithAuthorities.FirstOrDefault();
        }

        /// <summary>
        /// A procuration counts as new unless an existing one with the same number has the same
        /// proxy id. The same number registered for a different proxy does not block it.
        /// </summary>
        private bool IsNewProcuration(Procuration procuration)
        {
            return _procurationService.GetByNumber(procuration.Number)
                .All(x => x.Proxy.Id != procuration.Proxy.Id);
        }
    }
}
