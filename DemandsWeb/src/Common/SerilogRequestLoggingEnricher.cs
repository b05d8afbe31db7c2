/*
 * Copies request identity details into the Serilog diagnostic context. When a user is present it
 * sets the user name, the client application if the identity is a DemandsIdentity, and the Windows
 * name, the impersonation level and, if authenticated, the authentication type from a
 * WindowsIdentity. The remote IP address is set in every case.
 */
using Demands.Web.Common.Security;
using Microsoft.AspNetCore.Http;
using Serilog;
using System.Linq;
using System.Security.Principal;

namespace Demands.Web.Common
{
    public static class SerilogRequestLoggingEnricher
    {
        public static void Enrich(IDiagnosticContext dc, HttpContext hc)
        {
            if (hc.User != null)
            {
                dc.SetUserName(hc.User.Identity.Name);

                if (hc.User.Identity is DemandsIdentity demandsIdentity)
                {
                    dc.SetClientApplication(demandsIdentity.ClientApplication);
                }

                // SingleOrDefault throws if the principal holds more than one WindowsIdentity.
                var windowsIdentity = hc.User.Identities.OfType<WindowsIdentity>().SingleOrDefault();
                if (windowsIdentity != null)
                {
                    dc.SetWindowsUserName(windowsIdentity.Name);
                    dc.SetWindowsImpersonationLevel(windowsIdentity.ImpersonationLevel.ToString());

                    if (windowsIdentity.IsAuthenticated)
                    {
                        dc.SetAuthenticationType(windowsIdentity.AuthenticationType);
                    }
                }
            }

            dc.SetIPAddress(hc.Connection.RemoteIpAddress.ToString());
        }
    }
}
