/*
 * Base for site controllers, grouping them under the "site" API explorer document.
 */
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Controllers;

[ApiExplorerSettings(GroupName = "site")]
public class BaseViewController : BaseController
{
}
