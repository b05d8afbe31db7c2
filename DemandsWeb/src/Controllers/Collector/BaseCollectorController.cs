/*
 * Base for collector controllers, placing their endpoints in the collector API explorer group.
 */
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Controllers.Collector;

[ApiExplorerSettings(GroupName = "collector")]
public class BaseCollectorController : BaseController
{
}
