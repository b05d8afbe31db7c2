/*
 * One entry of the user's profile list: id, type, appointment, availability flag, landing section
 * id and a list of section ids.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO.User;

public class AggregatedProfileViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public ProfileType Type { get; set; }

	public AppointmentViewDTO Appointment { get; set; }

	public bool IsAvailable { get; set; }

	public Guid LandingSectionId { get; set; }

	public List<Guid> Sections { get; set; }
}
