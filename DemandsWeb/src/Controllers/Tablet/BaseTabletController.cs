/*
 * Base for tablet controllers that puts their endpoints in the tablet API explorer group.
 */
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Controllers.Tablet;

[ApiExplorerSettings(GroupName = "tablet")]
public class BaseTabletController : BaseController
{
}
