/*
 * Stores an org unit field as the unit's id and resolves it again through the organization on
 * reading. An id the organization no longer has reads back as null. Clients receive the unit's
 * DTO, and only its Id is read from theirs.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.DTO.Employee;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding an org unit.</summary>
public class OrgUnitDocumentFieldConverter : ReferenceDocumentFieldConverter<OrgUnit, OrgUnitViewDTO, OrgUnitApiDTO>
{
    public OrgUnitDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    protected override Guid GetId(OrgUnit value) => value.Id;

    /// <summary>
    /// The empty id and any unknown id give null.
    /// </summary>
    protected override OrgUnit Find(Guid id) => Organization.GetOrgUnit(id);

    protected override Guid GetViewDTOId(OrgUnitViewDTO dto) => dto.Id;

    protected override Guid GetApiDTOId(OrgUnitApiDTO dto) => dto.Id;
}
