/*
 * Returns the current HttpContext from the resolved IHttpContextAccessor, or null.
 */
using Demands.Core;
using Microsoft.AspNetCore.Http;

namespace Demands.Web.Common;

public static class HttpContextFacade
{ 
    public static HttpContext Current 
        => Service<IHttpContextAccessor>.GetInstance()?.HttpContext;
}
