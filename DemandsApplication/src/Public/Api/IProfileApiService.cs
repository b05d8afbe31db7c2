/*
 * Declares the public API contract for profiles: listing them, and four ways to create one for an
 * employee on an appointment, each returning a profile DTO.
 */
using Demands.Core.Model.Profiles;
using Demands.DTO.Employee;
using Demands.Services;

namespace Demands.Application.Public.Api;

public interface IProfileApiService
{
	List<ProfileApiDTO> GetProfiles();

	ProfileApiDTO CreateSubstitute(Guid employeeId, Guid appointmentId);

	ProfileApiDTO CreatePersonal(Guid employeeId, Guid appointmentId);

	ProfileApiDTO CreateAssistant(Guid employeeId, Guid appointmentId);

	ProfileApiDTO CreateSuccessor(Guid employeeId, Guid appointmentId);
}
