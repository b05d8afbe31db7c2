/*
 * Declares lookups of employees by id, external id, domain login or all at once, and changes to
 * their digital signatures and facsimiles.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>Employees of the organisation as the org structure holds them.</summary>
public interface IEmployeeService
{
    Employee GetEmployee(Guid employeeId);

    /// <summary>
    /// Returns whether the employee was found and gives him through the out parameter.
    /// </summary>
    bool TryGetEmployee(Guid id, out Employee employee);

    bool TryGetEmployeeByExternalId(string externalId, out Employee employee);

    List<Employee> GetAll();

    Employee GetByDomainLogin(string domainLogin);

    Task AddDigitalSignature(Employee employee, EmployeeDigitalSignature signature);

    Task RemoveDigitalSignature(Employee employee, EmployeeDigitalSignature signature);

    Task SaveFacsimileAsync(Employee employee, Facsimile facsimile);
}
