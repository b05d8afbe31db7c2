// Lives in the namespace Demands (not Demands.Core.Model): callers in many Demands.* namespaces
// write WellKnown.X without a using for it, while Demands.Core.Model.WellKnown is already the
// namespace of the well-known org groups, so a type of that name cannot live in Demands.Core.Model.
namespace Demands;

/// <summary>
/// Fixed ids and values the program relies on.
/// </summary>
public static class WellKnown
{
    /// <summary>
    /// Mask that derives the id of an implementation task from the id of the slot (or delegation)
    /// it was made from, so a migration run twice finds the task it made before.
    /// </summary>
    public static readonly Guid ImplementationTaskXorId = new("017c0125-ea51-461a-8306-f0b044a19fe5");

    /// <summary>Well-known org groups; the same ids as <see cref="Core.Model.WellKnown.OrgGroups"/>.</summary>
    public static class OrgGroups
    {
        public static readonly Guid SubstitutionResponsiblesId = Core.Model.WellKnown.OrgGroups.SubstitutionResponsiblesId;
    }

    /// <summary>Employees some rules single out.</summary>
    public static class Employees
    {
        /// <summary>
        /// The employee who is urged to mark a task ready for implementation. The id belongs to the
        /// org structure of one installation; with no such employee here it matches nobody.
        /// </summary>
        public static readonly Guid DrobyshevaTVId = Guid.Empty;
    }

    /// <summary>The organisation's stamp shown with documents.</summary>
    public static class OrganizationStamp
    {
        /// <summary>
        /// The stamp image (base64) shown in the views. No stamp image is part of this
        /// installation, so the value is empty and no stamp is drawn.
        /// </summary>
        public static readonly string ViewBase64Value = string.Empty;
    }
}
