/*
 * Registers a digital signature certificate for the current user's real employee. ExecuteAsync
 * decodes the Base64 certificate and extracts its details through the crypto service; any
 * extraction failure is logged and becomes null. Validate then checks the details. The handler
 * builds an EmployeeDigitalSignature tied either to the employee, for an individual certificate,
 * or to the organization found by INN, and passes it to the employee service. FillDraft
 * pre-assigns the signature id, and the configuration can switch off every check except the null
 * check.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Common;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Cryptography;
using Demands.Services.Exceptions;
using Microsoft.Extensions.Logging;

namespace Demands.Application.View.CommandHandlers
{
	public class AddDigitalSignatureCommandViewHandler : CommandHandler<AddDigitalSignatureCommandViewDTO>
	{
		private readonly IUserService _userService;
		private readonly IEmployeeService _employeeService;
        private readonly IOrgUnitService _orgUnitService;
        private readonly ICryptoService _cryptoService;
        private readonly ILogger<AddDigitalSignatureCommandViewHandler> _logger;
        private readonly DigitalSignatureConfiguration _config;

		/// <summary>
		/// Only employee profiles may register a signature.
		/// </summary>
		public override bool CanExecute(Profile profile)
		{
			return profile.Type == ProfileType.Employee;
		}

		public override async Task<object> ExecuteAsync(AddDigitalSignatureCommandViewDTO request, CancellationToken ct)
		{
			// Convert.FromBase64String runs outside the try/catch in GetCertificateInfo, so
			// malformed Base64 throws a FormatException rather than a ValidationException.
			var certificateInfo = await GetCertificateInfo(Convert.FromBase64String(request.Base64Certificate), ct);
			Validate(certificateInfo);

			// The id comes from the draft when the client sent one back, otherwise it is a new
			// Guid. Validity bounds are cut to dates, and exactly one of Organization or Employee
			// is set, depending on IsIndividual.
			var signature = new EmployeeDigitalSignature
			{
				Id = request.DigitalSignatureId ?? Guid.NewGuid(),
				SerialNumber = certificateInfo.SerialNumber,
				ValidFromDate = certificateInfo.ValidFromUtc.Date,
				ValidToDate = certificateInfo.ValidToUtc.Date,
				CertificateOwner = certificateInfo.IsIndividual
					? DigitalSignatureCertificateOwner.Person
					: DigitalSignatureCertificateOwner.Organization,
				Organization = certificateInfo.IsIndividual ? null : _orgUnitService.GetOrganization(certificateInfo.Organization.Inn),
				Employee = certificateInfo.IsIndividual ? _userService.User.RealEmployee : null,
			};

			await _employeeService.AddDigitalSignature(_userService.User.RealEmployee, signature);

			return null;
		}

		protected override void FillDraft(AddDigitalSignatureCommandViewDTO draft, Profile profile)
		{
			// The id is fixed when the draft is built, so the client submits the same id it was
			// shown.
			draft.DigitalSignatureId = Guid.NewGuid();
		}

		/// <summary>
		/// Checks run in order: format, configuration bypass, duplicate serial number, SNILS, full
		/// name, expiry, and finally, for organization certificates only, that the organization is
		/// present and registered by INN.
		/// </summary>
		private void Validate(CertificateInfo certificateInfo)
		{
			if (certificateInfo is null)
				throw new ValidationException("Неверный формат подписи");

			if (_config.DisableValidation)
				return;

			var employee = _userService.User.RealEmployee;

			// The serial number comparison ignores case, so a serial that differs only in letter
			// case counts as already registered.
			if (employee.DigitalSignatures.Any(x => x.SerialNumber.Equals(certificateInfo.SerialNumber, StringComparison.OrdinalIgnoreCase)))
				throw new ValidationException($"Подпись с серийным номером {certificateInfo.SerialNumber} уже зарегистрирована");

			ValidateSnils(certificateInfo, employee);

			if (!certificateInfo.Person.FullName.Equals(employee.GetFullName(), StringComparison.OrdinalIgnoreCase))
				throw new ValidationException($"ФИО сотрудника {employee.GetFullName()} и подписи {certificateInfo.Person.FullName} не совпадают");

			// The check uses <=, so a certificate whose last valid day is today is already
			// rejected as expired.
			if (certificateInfo.ValidToUtc.Date <= SystemTime.Today)
				throw new ValidationException($"Срок действия подписи {certificateInfo.ValidToUtc.Date} истек");

			if (certificateInfo.IsIndividual)
				return;

			if (certificateInfo.Organization is null)
				throw new ValidationException("Неверный формат подписи");

			if (_orgUnitService.GetOrganization(certificateInfo.Organization.Inn) is null)
				throw new ValidationException($"Данные о юридическом лице не добавлены в систему (ИНН: {certificateInfo.Organization.Inn})");
		}

		/// <summary>
		/// The SNILS check is skipped when the certificate carries none. When it does carry one,
		/// the employee must also have one and both strings must match exactly.
		/// </summary>
		private static void ValidateSnils(CertificateInfo certificateInfo, Employee employee)
		{
			if (certificateInfo.Person.Snils.IsNullOrWhiteSpace())
				return;

			if (employee.Snils.IsNullOrWhiteSpace())
				throw new ValidationException("Не указан СНИЛС сотрудника");

			if (certificateInfo.Person.Snils != employee.Snils)
				throw new ValidationException($"СНИЛС сотрудника {employee.Snils} и подписи {certificateInfo.Person.Snils} не совпадают");
		}

		/// <summary>
		/// Any exception from extraction is logged as a warning and turned into null. Validate then
		/// reports it as a signature format error.
		/// </summary>
		private async Task<CertificateInfo> GetCertificateInfo(byte[] certificateData, CancellationToken ct)
		{
			try
			{
				return await _cryptoService.ExtractCertificateInfo(certificateData, ct);
			}
			catch (Exception ex)
			{
				_logger.LogWarning(ex, "Extract digital signature certificate info failed");
				return null;
			}
		}

		public AddDigitalSignatureCommandViewHandler(IUserService userService,IEmployeeService employeeService, 
			ICryptoService cryptoService, ILogger<AddDigitalSignatureCommandViewHandler> logger, DigitalSignatureConfiguration config, IOrgUnitService orgUnitService)
		{
			_userService = userService;
			_employeeService = employeeService;
			_cryptoService = cryptoService;
			_logger = logger;
			_config = config;
			_orgUnitService = orgUnitService;
		}
	}
}
