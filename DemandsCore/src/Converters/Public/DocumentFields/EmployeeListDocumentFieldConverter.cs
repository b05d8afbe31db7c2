/*
 * Converts a document field holding a list of employees: the reference-list base stores their ids
 * as JSON, looks each one up again through the organization on reading and drops ids for which the
 * lookup returns null.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.DTO.Employee;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding several employees.</summary>
public class EmployeeListDocumentFieldConverter : ReferenceListDocumentFieldConverter<Employee, EmployeeViewDTO, EmployeeApiDTO>
{
    public EmployeeListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    protected override Guid GetId(Employee value) => value.Id;

    protected override Employee Find(Guid id) => Organization.GetEmployee(id);

    protected override Guid GetViewDTOId(EmployeeViewDTO dto) => dto.Id;

    protected override Guid GetApiDTOId(EmployeeApiDTO dto) => dto.Id;
}
