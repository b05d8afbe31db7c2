/*
 * Reads and updates employees through the current organization. Lookups go either to the demands
 * view derived from it, with its maps by id, external id, email and domain login, or straight to
 * its org units and people for chiefs, unit members and vacations. Signature and facsimile changes
 * are first sent to the organization's people store. Only after that awaited call completes are
 * they applied to the in-memory Employee inside the view's SafeUpdate, so a failing store call
 * leaves the employee object unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model.Organization;
using Demands.Services.OrgStructure;
using Demands.Services;
using OrgStructure.Model;
using Solo.Toolbox.Extensions;
using OrgUnitLevel = OrgStructure.Model.OrgUnitLevel;

namespace Demands.Services.OrgStructure
{
    public class EmployeeService : IEmployeeService
    {
        public Employee GetEmployee(Guid employeeId)
        {
            // Indexes the map directly, unlike TryGetEmployee, so an unknown id does not come back
            // as false or null here.
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees[employeeId];
        }

        public bool TryGetEmployee(Guid id, out Employee employee)
        {
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees.TryGetValue(id, out employee);
        }

        public bool TryGetEmployeeByExternalId(string externalId, out Employee employee)
        {
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).ExternalIdEmployeeMap.TryGetValue(externalId, out employee);
        }

        public List<Employee> GetEmployees(IEnumerable<Guid> employeeIds)
        {
            var view = OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get());
            // Ids missing from the map are dropped rather than failing. Input order and duplicates
            // are kept, so [a, unknown, a] gives [employee a, employee a].
            return employeeIds.Select(x => view.Employees.GetOrDefault(x)).Where(x => x != null).ToList();
        }

        public Employee GetByEmail(string email)
        {
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).EmailEmployeeMap.GetOrDefault(email);
        }

        public List<Employee> GetAll()
        {
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees.Values.ToList();
        }

        public Employee GetBossByEmployee(Guid employeeId)
        {
            var employee = GetEmployee(employeeId);

            // The boss is the chief of the org unit of the employee's main appointment, converted
            // back to an Employee.
            return GetBoss(employee.MainAppointment.OrgUnit.Id);
        }

        private Employee GetBoss(Guid departmentId)
        {
            return OrgStructureOrganization.Get().OrgUnits[departmentId].Chief.Appointment.Person.ToEmployee();
        }

        public Employee GetBossByOrgUnit(Guid departmentId)
        {
            return OrgStructureOrganization.Get().OrgUnits[departmentId].Chief.Appointment.Person.ToEmployee();
        }

        public List<Employee> GetByOrgUnit(Guid departmentId)
        {
            var orgUnit = OrgStructureOrganization.Get().OrgUnits[departmentId];

            // Department and Management units collect people with GetAllPersons, and every other
            // level uses GetPersons. Both calls pass true.
            if (orgUnit.Level == OrgUnitLevel.Department || orgUnit.Level == OrgUnitLevel.Management)
                return orgUnit.GetAllPersons(true).Select(x => x.ToEmployee()).ToList();

            return orgUnit.GetPersons(true).Select(x => x.ToEmployee()).ToList();
        }

        public bool IsInVacation(Guid employeeId)
        {
            var person = OrgStructureOrganization.Get().People[employeeId];
            // A fired person is never reported as on vacation, whatever vacations are recorded.
            if (person.IsFired())
                return false;

            var today = SystemTime.Today;

            // Both bounds are inclusive: a vacation from the 1st to the 10th counts on the 1st and
            // on the 10th itself.
            return person.Vacations.Any(x => x.From <= today && today <= x.To);
        }

        public Employee GetByExternalId(string externalId)
        {
            if (externalId.IsNullOrEmpty())
                return null;

            // Matches the employee's own ExternalId, not a contract's, and takes the first match
            // if several employees share it.
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).Employees.Values.FirstOrDefault(x => x.ExternalId == externalId);
        }

        public Employee GetByDomainLogin(string domainLogin)
        {
            return OrgStructureToDomainAdapter.GetDemandsView(OrgStructureOrganization.Get()).DomainLoginEmployeeMap.GetOrDefault(domainLogin);
        }

        public async Task AddDigitalSignature(Employee employee, EmployeeDigitalSignature signature)
        {
            var org = OrgStructureOrganization.Get();
            // The Person and the optional Organization are resolved from the current organization
            // by id. A null signature organization is passed on as null.
            await org.People.AddDigitalSignature(new AddDigitalSignatureRequest
            {
                Id = signature.Id,
                Person = org.People[employee.Id],
                SerialNumber = signature.SerialNumber,
                ValidFromDate = signature.ValidFromDate,
                ValidToDate = signature.ValidToDate,
                CertificateOwner = signature.CertificateOwner.Convert(),
                Organization = signature.Organization == null ? null : org.OrgUnits[signature.Organization.Id]
            });

            await OrgStructureToDomainAdapter.GetDemandsView(org).SafeUpdate(() =>
            {
                // The list is replaced by a new one rather than changed in place.
                employee.DigitalSignatures = employee.DigitalSignatures.Union(signature).ToList();
            });
        }

        public async Task RemoveDigitalSignature(Employee employee, EmployeeDigitalSignature signature)
        {
            // Two checks must pass before anything is removed. The employee's in-memory list must
            // contain the signature, and the stored person must hold a signature with the same Id.
            // If either check fails, ArgumentOutOfRangeException is thrown.
            if (!employee.DigitalSignatures.Contains(signature))
                throw new ArgumentOutOfRangeException(nameof(signature));

            var org = OrgStructureOrganization.Get();
            var person = org.People[employee.Id];
            // SingleOrDefault throws instead if the person has more than one signature with this
            // Id.
            var digitalSignature = person.DigitalSignatures.SingleOrDefault(x => x.Id == signature.Id);
            if (digitalSignature == null)
                throw new ArgumentOutOfRangeException(nameof(signature));

            await org.People.RemoveDigitalSignature(person, digitalSignature);

            await OrgStructureToDomainAdapter.GetDemandsView(org).SafeUpdate(() =>
            {
                employee.DigitalSignatures = employee.DigitalSignatures.Except(signature).ToList();
            });
        }

        public async Task SaveFacsimileAsync(Employee employee, Facsimile facsimile)
        {
            var organization = OrgStructureOrganization.Get();
            var person = organization.People.GetOrDefault(employee.Id);

            // Saves under the Default value type, the same one RemoveFacsimileAsync removes.
            await organization.People.SaveFacsimile(new SaveFacsimileRequest
            {
                Person = person,
                ValueType = FacsimileValueType.Default,
                Value = facsimile.Value,
                Baseline = facsimile.Baseline,
                Height = facsimile.Height,
                Width = facsimile.Width
            });

            await OrgStructureToDomainAdapter.GetDemandsView(organization).SafeUpdate(() =>
            {
                employee.Facsimile = facsimile;
            });
        }

        public async Task RemoveFacsimileAsync(Employee employee)
        {
            var organization = OrgStructureOrganization.Get();
            var person = organization.People.GetOrDefault(employee.Id);

            await organization.People.RemoveFacsimile(new RemoveFacsimileRequest
            {
                Person = person,
                ValueType = FacsimileValueType.Default
            });

            await OrgStructureToDomainAdapter.GetDemandsView(organization).SafeUpdate(() =>
            {
                employee.Facsimile = null;
            });
        }

        public bool IsRegistered(Employee employee)
        {
            // Any email with a non-whitespace character counts as registered. Null, empty or blank
            // emails do not.
            return !employee.Email.IsNullOrWhiteSpace();
        }
    }
}
