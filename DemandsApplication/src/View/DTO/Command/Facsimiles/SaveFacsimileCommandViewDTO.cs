/*
 * Command input pairing a facsimile view with an employee view.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Command.Facsimiles
{
	public class SaveFacsimileCommandViewDTO : CommandViewDTO
	{
		public FacsimileViewDTO Facsimile { get; set; }

		public EmployeeViewDTO Employee { get; set; }
	}
}
