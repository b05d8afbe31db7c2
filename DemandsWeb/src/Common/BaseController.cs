/*
 * Base API controller: derived controllers get ApiController behaviour and require authorization
 * by default.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Common
{
    [ApiController]
    [Authorize]
    public class BaseController : ControllerBase
    {
    }
}
