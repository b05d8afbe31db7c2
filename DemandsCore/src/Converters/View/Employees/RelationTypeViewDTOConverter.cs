/*
 * Maps an organizational relation type to a view DTO that carries an employee autocomplete query,
 * which limits employees to one org unit for certain relation types. The reverse direction does
 * not build a new object. It returns the type that OrgRelationService holds for the DTO's Id, so
 * the DTO's other fields are discarded.
 */
using System.Linq.Expressions;

using AutoMapper;

using Demands.Application.Autocompletes.Employees;
using Demands.Application.View.DTO.RolesConfiguration;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Core.Converters.View.Employees;

public class RelationTypeViewDTOConverter : AutomapperViewDTOConverter<OrgRelationType, RelationTypeViewDTO>
{
    private IOrgRelationService OrgRelationService => Service<IOrgRelationService>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<OrgRelationType, RelationTypeViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.AutocompleteQuery, x => x.MapFrom(GetAutocompleteQuery));
    } // ConfigureToDTO

    protected override void ConfigureFromDTO(IMappingExpression<RelationTypeViewDTO, OrgRelationType> config)
    {
        base.ConfigureFromDTO(config);
        config.ConvertUsing(x => OrgRelationService.GetType(x.Id));
    }

    private EmployeeAutocompleteQuery GetAutocompleteQuery(OrgRelationType relationType, RelationTypeViewDTO a)
    {
        OrgUnitRelationEmployeeAutocompleteQuery query = new OrgUnitRelationEmployeeAutocompleteQuery();
        // For relation types listed in AllowEmployeesOnlyFromOrgUnitIds, the query is limited to
        // the org unit of Profile.Appointment. For any other type, OrgUnitId keeps its default
        // value.
        if (OrgRelationType.AllowEmployeesOnlyFromOrgUnitIds.Contains(relationType.Id))
        {
            query.OrgUnitId = Profile.Appointment.OrgUnit.Id;
        }

        return query;
    }
}
