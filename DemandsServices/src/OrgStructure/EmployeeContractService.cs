/*
 * Finds employment contracts, and the employees holding them, by external id by searching the
 * contracts of every employee in the demands view of the current organization.
 */
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.OrgStructure;
using System.Linq;

namespace Demands.Services.OrgStructure
{
    public class EmployeeContractService : IEmployeeContractService
    {
        public EmployeeContract GetByExternalId(string externalId)
        {
            if (externalId.IsNullOrEmpty())
                return null;

            // SingleOrDefault throws if more than one contract across all employees has this
            // external id, and yields null if none does.
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees.SelectMany(x => x.Value.Contracts).SingleOrDefault(x => x.ExternalId == externalId);
        }

        public Employee GetEmployeeByExternalId(string externalId)
        {
            if (externalId.IsNullOrWhiteSpace())
            {
                return null;
            }

            // With no match, FirstOrDefault yields the default pair, whose Value is null.
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees.FirstOrDefault(x => x.Value.Contracts.Any(y => y.ExternalId == externalId)).Value;
        }
    }
}
