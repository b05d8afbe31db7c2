using System;

namespace Demands.Tablet.Common.Extensions
{
    /// <summary>
    /// Per-call state the HTTP layer reads when it builds a request: the host and API path from
    /// Config, and the profile and impersonation headers, each sent only when not null.
    /// </summary>
    internal interface IHttpServiceOptions
    {
        DemandsClientTabletConfig Config { get; }
        Guid? ProfileId { get; }
        Guid? ImpersontateId { get; }
    }
}
