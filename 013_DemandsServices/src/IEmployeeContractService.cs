using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IEmployeeContractService
{
    EmployeeContract GetByExternalId(string externalId);

    Employee GetEmployeeByExternalId(string externalId);
}
