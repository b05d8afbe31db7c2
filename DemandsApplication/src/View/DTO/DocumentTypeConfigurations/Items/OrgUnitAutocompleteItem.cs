using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

/// <summary>An org unit picked in a configuration field, kept by the org unit id.</summary>
public class OrgUnitAutocompleteItem : AutocompleteItem
{
	public OrgUnitAutocompleteItem()
	{
	}

	public OrgUnitAutocompleteItem(OrgUnit orgUnit)
		: base(orgUnit.Id, orgUnit.DisplayName, orgUnit.HiLevelOrgUnit?.DisplayName)
	{
	}
}
