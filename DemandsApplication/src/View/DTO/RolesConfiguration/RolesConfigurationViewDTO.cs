/*
 * Describes an org unit's role setup for the view. For one OrgUnitId it holds a list of relation
 * entries, each pairing a relation type with its employees, plus one coordinator relation that has
 * a single employee and two permission flags. Relation types come from OrgRelationType through the
 * mapping helpers in ViewDTOExtensions. The constructors start the lists empty, but
 * CoordinatorRelation stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using Demands.Application.Autocompletes.Employees;
using Demands.Application.View.DTO.Employees;
using Newtonsoft.Json;

namespace Demands.Application.View.DTO.RolesConfiguration {
    public class RolesConfigurationViewDTO : ViewDTO
    {
        public Guid OrgUnitId { get; set; }
        public ICollection<OrgUnitRelationListViewDTO> RelationLists { get; set; }
        public CoordinatorOrgUnitRelationViewDTO CoordinatorRelation { get; set; }

        public RolesConfigurationViewDTO()
        {
            RelationLists = new List<OrgUnitRelationListViewDTO>();
        }
    }

    public class OrgUnitRelationListViewDTO : ViewDTO
    {
        public RelationTypeViewDTO RelationType { get; set; }
        public ICollection<EmployeeViewDTO> Employees { get; set; }

        public OrgUnitRelationListViewDTO()
        {
            Employees = new List<EmployeeViewDTO>();
        }
    }

    public class CoordinatorOrgUnitRelationViewDTO : ViewDTO
    {
        public RelationTypeViewDTO RelationType { get; set; }
        public EmployeeViewDTO Employee { get; set; }

        public bool AllowSignDemands { get; set; }
        public bool AllowWorkWithOutgoingDemands { get; set; }
    }

    public class RelationTypeViewDTO : ViewDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        [JsonIgnore]
        public EmployeeAutocompleteQuery AutocompleteQuery { get; set; }

        /// <summary>
        /// AutocompleteQuery itself is excluded by JsonIgnore, so its value is written to JSON
        /// once, under the name autocompleteQuery, through this getter.
        /// </summary>
        [JsonProperty("autocompleteQuery")]
        public EmployeeAutocompleteQuery ReadAutocompleteQuery => AutocompleteQuery;
    }
}
