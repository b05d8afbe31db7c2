using Demands.Core.Model;

namespace Demands.Web.Common.Security;

public partial class DemandsIdentity
{
    /// <summary>
    /// The identity of the request's user (null for an account without an employee); its name is
    /// taken from the user as <see cref="Name"/> gives it.
    /// </summary>
    public DemandsIdentity(User user) : base(GetName(user))
    {
        User = user;
    }
}
