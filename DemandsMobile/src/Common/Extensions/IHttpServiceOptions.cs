/*
 * Per-call inputs: configuration for URIs, optional id headers, event hooks and the builder for
 * error messages.
 */
using System;

namespace Demands.Mobile.Common.Extensions
{
    internal interface IHttpServiceOptions
    {
        DemandsClientMobileConfig Config { get; }
        Guid? ProfileId { get; }
        Guid? ImpersontateId { get; }
        ClientMobileEvents Events { get; }
        IRequestObserver Observer { get; }
    }
}
