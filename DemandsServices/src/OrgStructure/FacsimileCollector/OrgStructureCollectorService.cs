/*
 * Each public method first calls the group check, which throws unless the current user's real
 * employee is in the composition of the facsimile collectors group. Listing maps employees who are
 * not fired to name, post and unit, ordered by full name. Saving validates the image and the
 * employee before handing a new facsimile to the employee service.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.WellKnown;
using Demands.FacsimileCollector.DTO;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure.FacsimileCollector;

/// <summary>
/// Serves the facsimile collector: lists the employees a facsimile can be collected for and stores
/// the facsimiles it takes. Only members of the facsimile collectors group may use it.
/// </summary>
public class OrgStructureCollectorService
{
    private readonly IEmployeeService _employeeService;
    private readonly IOrgGroupService _orgGroupService;
    private readonly IUserService _userService;

    public OrgStructureCollectorService(IEmployeeService employeeService, IOrgGroupService orgGroupService, IUserService userService)
    {
        _employeeService = employeeService;
        _orgGroupService = orgGroupService;
        _userService = userService;
    }

    /// <summary>Employees still working, by full name.</summary>
    public List<EmployeeCollectorDTO> GetEmployees()
    {
        // The check comes before any employee data is read.
        CheckCollector();

        return _employeeService.GetAll()
            .Where(x => !x.IsFired)
            .OrderBy(x => x.GetFullName())
            .Select(x => new EmployeeCollectorDTO
            {
                Id = x.Id,
                FullName = x.GetFullName(),
                PostName = x.MainAppointment?.PostName,
                OrgUnitName = x.MainAppointment?.OrgUnit?.GetFullName(),
                HasFacsimile = x.Facsimile?.Value is { Length: > 0 }
            })
            .ToList();
    }

    /// <summary>Stores the facsimile as the employee's one, replacing the former.</summary>
    public async Task SaveFacsimile(SaveFacsimileCollectorDTO dto)
    {
        CheckCollector();

        // A null DTO or a null or empty image is refused before the employee is looked up.
        if (dto?.Value is not { Length: > 0 })
            throw new ValidationException("Факсимиле не передано");
        if (!_employeeService.TryGetEmployee(dto.EmployeeId, out var employee))
            throw new EntityNotFoundException($"Сотрудник {dto.EmployeeId} не найден");

        // Width, height and baseline are passed on as given, without checks.
        await _employeeService.SaveFacsimileAsync(employee, new Facsimile
        {
            Value = dto.Value,
            Width = dto.Width,
            Height = dto.Height,
            Baseline = dto.Baseline
        });
    }

    private void CheckCollector()
    {
        var employee = _userService.User?.RealEmployee;
        var collectors = _orgGroupService.Get(OrgGroups.FacsimileCollectorsId);
        // When the collectors group does not exist, every user is refused.
        if (employee == null || collectors == null || !_orgGroupService.GetComposition(collectors).Employees.Contains(employee))
            throw new ForbiddenException("Сбор факсимиле доступен только сборщикам факсимиле");
    }
}
