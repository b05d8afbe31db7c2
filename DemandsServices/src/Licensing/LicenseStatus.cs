/*
 * Tracks whether the license permits use, by loading it through LicenseLoader and caching the
 * outcome in a LicenseStatusHolder. RefreshAsync must run before IsValid or IsExpired, since
 * _holder starts null. In fake mode every employee counts as licensed. Otherwise the organization
 * name and expiry are checked, and active employees up to the limit, earliest appointed first, are
 * recorded. Any exception during a refresh sets the status to Invalid.
 */
using Demands.Common;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.Logging;
using Solo.Butler;
using Solo.Butler.Options;

namespace Demands.Services.Licensing;

public sealed class LicenseStatus(
	LicenseLoader licenseLoader,
	IEmployeeService employeeService,
	IOrgUnitService orgUnitService,
	ButlerOptions butlerOptions,
	ILogger<LicenseStatus> logger) : ILicenseStatus
{
	/// <summary>
	/// Set once a license file has been loaded and judged, whatever the result; it stays false in
	/// fake mode and when loading throws.
	/// </summary>
	public bool IsInitialized { get; private set; }

	private LicenseStatusHolder _holder;

	public bool IsValid(Employee employee)
	{
		return _holder.StatusValue == LicenseStatusValue.Valid;
	}

	public bool IsExpired()
	{
		return _holder.StatusValue == LicenseStatusValue.Expired;
	}

	public async Task RefreshAsync(CancellationToken ct)
	{
		try
		{
			if (butlerOptions.UseFakes)
			{
				logger.LogInformation("License check skipped");

				_holder = LicenseStatusHolder.Valid(employeeService.GetAll());

				return;
			}

			var license = await licenseLoader.Load(ct);

			_holder = CreateLicenseStatusHolder(license);

			IsInitialized = true;
		}
		catch (Exception exception)
		{
			logger.LogError(exception, "Unable to load license");

			_holder = LicenseStatusHolder.Invalid;
		}
	}

	private LicenseStatusHolder CreateLicenseStatusHolder(Core.Model.License license)
	{
		// The root org unit's name must equal the license Organization exactly, including case.
		if (orgUnitService.GetRoot().Name != license.Organization)
		{
			logger.LogWarning("License is invalid, wrong organization name");
			return LicenseStatusHolder.Invalid;
		}

		// The expiration day itself still counts as valid, since only a Today later than
		// ExpirationDate expires the license.
		if (SystemTime.Today > license.ExpirationDate)
		{
			logger.LogWarning("License is expired");
			return LicenseStatusHolder.Expired;
		}

		logger.LogInformation("License is accepted");
		return LicenseStatusHolder.Valid(GetValidEmployeesByLicense(license));
	}

	private List<Employee> GetValidEmployeesByLicense(Core.Model.License license)
	{
		// Only employees who are not fired and have at least one appointment are kept, which also
		// keeps Min from running on an empty list. For example, with a limit of 2 and employees
		// first appointed in March, January and February, the January and February ones are kept.
		var validEmployees = employeeService.GetAll()
			.Where(e => !e.IsFired && e.Appointments.Count != 0)
			.OrderBy(e => e.Appointments.Min(a => a.From))
			.Take(license.EmployeesLimit);
		return validEmployees.ToList();
	}
}

internal class LicenseStatusHolder
{
	public static readonly LicenseStatusHolder Invalid = new(LicenseStatusValue.Invalid, []);
	public static readonly LicenseStatusHolder Expired = new(LicenseStatusValue.Expired, []);

	public LicenseStatusValue StatusValue { get; }
	public IReadOnlySet<Guid> ValidEmployeeIds { get; }

	public static LicenseStatusHolder Valid(IEnumerable<Employee> employees)
	{
		return new LicenseStatusHolder(LicenseStatusValue.Valid, employees);
	}

	private LicenseStatusHolder(LicenseStatusValue statusValue, IEnumerable<Employee> employees)
	{
		StatusValue = statusValue;
		// Only ids are stored; the shared Invalid and Expired instances hold an empty set.
		ValidEmployeeIds = employees.Select(x => x.Id).ToHashSet();
	}
}
