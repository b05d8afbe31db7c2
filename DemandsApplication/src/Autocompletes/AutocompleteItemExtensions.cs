using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes;

/// <summary>Autocomplete items of the org structure values, with their display texts.</summary>
public static class AutocompleteItemExtensions
{
	/// <summary>Titled by the employee's full name (the post when vacant), subtitled by post and unit.</summary>
	public static AutocompleteItem<Appointment> ToAutocompleteItem(this Appointment self) => new(self)
	{
		Title = self.Employee?.GetFullName() ?? self.PostName,
		Subtitle = self.Employee == null
			? self.OrgUnit?.DisplayName
			: string.Join(", ", new[] { self.PostName, self.OrgUnit?.DisplayName }.Where(x => !string.IsNullOrWhiteSpace(x)))
	};

	/// <summary>Titled by the full name; subtitled by additionalInfo, or else the main post.</summary>
	public static AutocompleteItem<Employee> ToAutocompleteItem(this Employee self, string additionalInfo = null) => new(self)
	{
		Title = self.GetFullName(),
		Subtitle = additionalInfo ?? self.MainAppointment?.ToAutocompleteItem().Subtitle
	};

	public static AutocompleteItem<OrgUnit> ToAutocompleteItem(this OrgUnit self) => new(self)
	{
		Title = self.DisplayName,
		Subtitle = self.HiLevelOrgUnit?.DisplayName
	};

	/// <summary>Titled by the description, subtitled by the working hours when set.</summary>
	public static AutocompleteItem<WorkSchedule> ToAutocompleteItem(this WorkSchedule self) => new(self)
	{
		Title = self.Description,
		Subtitle = self.StartTime.HasValue && self.FinishTime.HasValue
			? $"{self.StartTime.Value:hh\\:mm}–{self.FinishTime.Value:hh\\:mm}"
			: null
	};
}
