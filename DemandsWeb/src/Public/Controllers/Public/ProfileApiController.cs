/*
 * Public profile endpoints, reachable under two route prefixes, forward each call to
 * IProfileApiService and return its DTOs. GetProfiles returns the list from the service. The four
 * Create actions differ only in which service method they call. Each passes an employee and
 * appointment Guid through and returns the resulting profile.
 */
using Microsoft.AspNetCore.Mvc;
using Demands.DTO.Employee;
using Demands.Application.Public.Api;
using Demands.DTO;
using System.Collections.Generic;

namespace Demands.Web.Public.Controllers.Public;

[Route("public/api/v3/ProfileApiService")]
[Route("public/api/v3/ProfileClientApiService")]
public class ProfileApiController : BaseApiController
{
    private readonly IProfileApiService profileService;

    public ProfileApiController(IProfileApiService profileService)
    {
        this.profileService = profileService;
    }

    [HttpGet]
    [Route("GetProfiles")]
    public List<ProfileApiDTO> GetProfiles(string applicationName, string employeeId)
    {
        return profileService.GetProfiles();
    }

    [HttpGet]
    [Route("CreateSubstitute")]
    public ProfileApiDTO CreateSubstitute(System.Guid employeeId, System.Guid appointmentId)
    {
        // Because the action is HttpGet, both Guids are bound from the query string.
        return profileService.CreateSubstitute(employeeId, appointmentId);
    }

    [HttpGet]
    [Route("CreatePersonal")]
    public ProfileApiDTO CreatePersonal(System.Guid employeeId, System.Guid appointmentId)
    {
        // Same query-string Guid pair as CreateSubstitute, passed to CreatePersonal.
        return profileService.CreatePersonal(employeeId, appointmentId);
    }

    [HttpGet]
    [Route("CreateAssistant")]
    public ProfileApiDTO CreateAssistant(System.Guid employeeId, System.Guid appointmentId)
    {
        // Same query-string Guid pair, passed to CreateAssistant.
        return profileService.CreateAssistant(employeeId, appointmentId);
    }

    [HttpGet]
    [Route("CreateSuccessor")]
    public ProfileApiDTO CreateSuccessor(System.Guid employeeId, System.Guid appointmentId)
    {
        // Same query-string Guid pair, passed to CreateSuccessor.
        return profileService.CreateSuccessor(employeeId, appointmentId);
    }
}
