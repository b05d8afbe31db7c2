/*
 * Creates one view employee per person, with contacts, contracts, digital signatures and the
 * default facsimile, then fills the lookup maps in a second pass. An organisation with no people
 * stops the whole build with an exception.
 */
using Demands.Core.Model.Organization;
using Demands.Services.OrgStructure.Exceptions;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the employees of the view from the people of the organisation (names, contacts, contracts,
/// signatures, facsimile, fired flag) and the lookups by external id, e-mail and domain login.
/// </summary>
public class EmployeesViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    /// <summary>
    /// A signature's Organization is looked up in view.OrgUnits, so the units must exist before
    /// this step runs.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn => [typeof(OrgUnitsViewBuilderStep)];

    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var organization = context.Organization;
        var view = context.View;
        if (organization.People.Count == 0)
            throw new EmptyOrgStructureException("The org structure has no people");

        foreach (var person in organization.People)
        {
            // Gender is parsed by name, ignoring case; an empty or unknown value becomes Male.
            var employee = new Employee
            {
                Id = person.Id,
                ExternalId = person.ExternalId,
                FirstName = person.FirstName,
                MiddleName = person.MiddleName,
                LastName = person.LastName,
                Gender = Enum.TryParse<Gender>(person.Gender, true, out var gender) ? gender : Gender.Male,
                Email = person.Email,
                DomainLogin = person.DomainLogin,
                Snils = person.Snils,
                Phones = person.Phones.ToList(),
                IsFired = person.IsFired()
            };

            // Contracts and signatures are set after the employee object exists, so each one can
            // point back to it.
            employee.Contracts = person.Contracts
                .Select(x => new EmployeeContract { Id = x.Id, ExternalId = x.ExternalId, Employee = employee })
                .ToList();
            // Organization stays null when the signature has none or when its unit is not in the
            // view.
            employee.DigitalSignatures = person.DigitalSignatures
                .Select(x => new EmployeeDigitalSignature
                {
                    Id = x.Id,
                    SerialNumber = x.SerialNumber,
                    ValidFromDate = x.ValidFromDate,
                    ValidToDate = x.ValidToDate,
                    CertificateOwner = x.CertificateOwner.Convert(),
                    Organization = x.Organization == null ? null : view.OrgUnits.GetValueOrDefault(x.Organization.Id),
                    Employee = employee
                })
                .ToList();
            // Only the Default facsimile is taken; a person without one keeps Facsimile unset.
            if (person.Facsimiles.TryGetValue(FacsimileValueType.Default, out var facsimile))
            {
                employee.Facsimile = new Facsimile
                {
                    Value = facsimile.Value,
                    Width = facsimile.Width,
                    Height = facsimile.Height,
                    Baseline = facsimile.Baseline
                };
            }

            view.Employees[employee.Id] = employee;
        }

        // Where people share a login, e-mail or external id, the one still working wins.
        foreach (var person in organization.People.OrderBy(x => view.Employees[x.Id].IsFired))
        {
            // OrderBy is stable, so among people with the same fired flag the structure's order
            // decides. Example: a fired person and a working person share a login, with the fired
            // one listed first; sorting moves the working one ahead, and TryAdd keeps it.
            var employee = view.Employees[person.Id];
            if (!string.IsNullOrWhiteSpace(person.ExternalId))
                view.ExternalIdEmployeeMap.TryAdd(person.ExternalId, employee);
            if (!string.IsNullOrWhiteSpace(person.DomainLogin))
                view.DomainLoginEmployeeMap.TryAdd(person.DomainLogin.Trim(), employee);
            // Email and AuthEmail both point at the same employee; when they are equal, the second
            // TryAdd does nothing.
            foreach (var email in new[] { person.Email, person.AuthEmail }.Where(x => !string.IsNullOrWhiteSpace(x)))
                view.EmailEmployeeMap.TryAdd(email.Trim(), employee);
        }

        return Task.CompletedTask;
    }
}
