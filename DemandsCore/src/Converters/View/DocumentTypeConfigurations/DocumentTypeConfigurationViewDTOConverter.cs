/*
 * Registers AutoMapper conversions between Guid ids and autocomplete items for staff positions,
 * appointments, employees and org units, used when document type configurations are mapped to
 * their view DTOs. Guid-to-item maps look the id up through services, and an id the service can't
 * resolve becomes null. Item-to-Guid maps read the item's Data.Id, and a null item becomes
 * Guid.Empty. The non-generic subclass fixes the entity and DTO types, while the generic form lets
 * derived configuration types reuse the same maps.
 */
using System.Linq.Expressions;

using AutoMapper;

using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Application.View.DTO.DocumentTypeConfigurations.Items;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Core.Converters.View.DocumentTypeConfigurations;

/// <summary>
/// Closes the generic converter over the base entity and DTO types and adds no configuration of its
/// own.
/// </summary>
internal class DocumentTypeConfigurationViewDTOConverter :
    DocumentTypeConfigurationViewDTOConverter<DocumentTypeConfiguration, DocumentTypeConfigurationViewDTO>
{
}

public class DocumentTypeConfigurationViewDTOConverter<TEntity, TDTO> : AutomapperViewDTOConverter<TEntity, TDTO>
    where TEntity : DocumentTypeConfiguration
    where TDTO : BaseDocumentTypeConfigurationViewDTO
{
    /// <summary>
    /// Each of these service properties fetches the instance through Service&lt;T&gt;.GetInstance()
    /// on every access rather than caching it in a field.
    /// </summary>
    private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

    private IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

    private IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
        // The base registration runs first, and the maps below are added to the same
        // configuration, so AutoMapper applies them wherever a Guid member is mapped to or from
        // one of these item types.
        base.Configure(config);
        config.CreateMap<Guid, StaffPositionAutocompleteItem>().ConvertUsing(ToStaffPosition);
        config.CreateMap<StaffPositionAutocompleteItem, Guid>().ConvertUsing(ToGuid);

        config.CreateMap<Guid, AppointmentAutocompleteItem>().ConvertUsing(ToAppointment);
        config.CreateMap<AppointmentAutocompleteItem, Guid>().ConvertUsing(ToGuid);

        config.CreateMap<Guid, EmployeeAutocompleteItem>().ConvertUsing(ToEmployee);
        config.CreateMap<EmployeeAutocompleteItem, Guid>().ConvertUsing(ToGuid);

        config.CreateMap<Guid, OrgUnitAutocompleteItem>().ConvertUsing(ToOrgUnit);
        config.CreateMap<OrgUnitAutocompleteItem, Guid>().ConvertUsing(ToGuid);
    } // Configure

    protected override void ConfigureToDTO(IMappingExpression<TEntity, TDTO> config)
    {
        // Type is left unmapped, so it is not copied from the entity.
        config.ForMember(x => x.Type, x => x.Ignore());
    }

    /// <summary>
    /// All four reverse maps share this method, since each item type is passed as an
    /// AutocompleteItem. The second parameter is the destination value AutoMapper supplies and is
    /// unused.
    /// </summary>
    private Guid ToGuid(AutocompleteItem item, Guid a)
    {
        if (item == null)
        {
            return Guid.Empty;
        }

        return item.Data.Id;
    }

    private StaffPositionAutocompleteItem ToStaffPosition(Guid id, StaffPositionAutocompleteItem a)
    {
        // A staff position id is resolved through the appointment that holds it; if there is no
        // such appointment, the item is null.
        Appointment appointment = AppointmentService.GetByStaffPosition(id);
        if (appointment != null)
        {
            return new StaffPositionAutocompleteItem(appointment);
        }

        return null;
    }

    private AppointmentAutocompleteItem ToAppointment(Guid id, AppointmentAutocompleteItem a)
    {
        // Checking Contains before Get makes an unknown id yield null instead of calling Get with
        // it.
        if (!AppointmentService.Contains(id))
        {
            return null;
        }

        return new AppointmentAutocompleteItem(AppointmentService.Get(id));
    }

    private EmployeeAutocompleteItem ToEmployee(Guid id, EmployeeAutocompleteItem a)
    {
        if (!EmployeeService.TryGetEmployee(id, out Employee employee))
        {
            return null;
        }

        return new EmployeeAutocompleteItem(employee);
    }

    private OrgUnitAutocompleteItem ToOrgUnit(Guid id, OrgUnitAutocompleteItem a)
    {
        if (!OrgUnitService.Contains(id))
        {
            return null;
        }

        return new OrgUnitAutocompleteItem(OrgUnitService.Get(id));
    }
}
