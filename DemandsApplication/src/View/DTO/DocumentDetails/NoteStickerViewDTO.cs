/*
 * A note with its text, author, date and a Parameters string whose format is not defined here.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.DocumentDetails;

public class NoteStickerViewDTO : ViewDTO
{
	public string Text { get; set; }

	public EmployeeViewDTO Author { get; set; }

	public DateTime Date { get; set; }

	public string Parameters { get; set; }
}
