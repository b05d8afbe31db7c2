namespace Demands.Application.View.DTO.Employees;

public class EmployeeViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string LastName { get; set; }

	public string FirstName { get; set; }

	public string MiddleName { get; set; }

	public string AvatarUrl { get; set; }

	/// <summary>"Иванов И. И.": the last name with the initials of the other names.</summary>
	public string GetLastNameWithInitials()
		=> string.Join(" ", new[] { LastName, Initial(FirstName) + Initial(MiddleName) }.Where(x => !string.IsNullOrWhiteSpace(x)));

	private static string Initial(string name) => string.IsNullOrWhiteSpace(name) ? string.Empty : $"{char.ToUpperInvariant(name.Trim()[0])}.";
}
