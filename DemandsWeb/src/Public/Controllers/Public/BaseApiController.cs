/*
 * Base for public API controllers, grouping them under the "public" explorer document.
 */
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Public.Controllers.Public;

[ApiExplorerSettings(GroupName = "public")]
public class BaseApiController : BaseController
{
}
