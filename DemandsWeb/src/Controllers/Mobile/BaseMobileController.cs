/*
 * Base for mobile controllers, placing their endpoints in the "mobile" API explorer group.
 */
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Controllers.Mobile;

[ApiExplorerSettings(GroupName = "mobile")]
public class BaseMobileController : BaseController
{
}
