/*
 * Exposes one tablet endpoint that returns the user DTO built by UserTabletService and takes no
 * arguments.
 */
using Microsoft.AspNetCore.Mvc;

using Demands.Application.Tablet;
using Demands.Tablet.DTO;

namespace Demands.Web.Controllers.Tablet;

[Route("tablet/api/v1/UserClientTabletService")]
public class UserTabletController : BaseTabletController
{
	UserTabletService _userService;

	public UserTabletController(UserTabletService userService)
	{
		_userService = userService;
	}

	[HttpGet]
	[Route("Get")]
	public UserTabletDTO Get()
	{
		return _userService.Get();
	}
}
