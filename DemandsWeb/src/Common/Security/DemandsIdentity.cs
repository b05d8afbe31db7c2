/*
 * Wraps the resolved User with client application, roles and impersonation flag; it counts as
 * authenticated only when a User is present.
 */
using System.Security.Principal;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;

namespace Demands.Web.Common.Security;

public partial class DemandsIdentity : GenericIdentity
{
    public User User { get; }

    public required WellKnownApplication ClientApplication { get; init; }

    public required ICollection<string> Roles { get; init; }

    public required bool IsImpersonated { get; init; }

    public override bool IsAuthenticated => User != null;

    public override string Name => GetName(User);

    private static string GetName(User user)
    {
        // Falls back from the real employee's domain login to last name with initials, then to
        // "Anonymous" when there is no user.
        string name = user?.RealEmployee.DomainLogin;

        if (name == null)
        {
            name = user?.RealEmployee.GetLastNameWithInitials();

            name ??= "Anonymous";
        }

        return name;
    }
}
