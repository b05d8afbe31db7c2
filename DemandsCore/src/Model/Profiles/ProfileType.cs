using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Profiles;

/// <summary>
/// How an employee acts under a profile. The values are stored as numbers and follow the order of
/// the mobile client's profile type (Personal, Assistant, Substitute, Successor).
/// </summary>
/// <remarks>
/// Callers name the same four kinds under several other names; those names are aliases, so every
/// caller compares against the same values. Each value's main name is declared first (values in
/// ascending order) so that <see cref="Enum.ToString()"/> and JSON give the main name.
/// </remarks>
[Newtonsoft.Json.JsonConverter(typeof(CanonicalEnumNameConverter))]
public enum ProfileType
{
    /// <summary>The employee's own appointment.</summary>
    Personal = 0,
    User = Personal,
    Employee = Personal,
    Real = Personal,
    Default = Personal,
    Gov = Personal,

    /// <summary>An assistant (secretary) acting for the appointment he assists.</summary>
    Assistant = 1,
    Secretary = Assistant,
    RepresentativeBody = Assistant,
    EDI = Assistant,
    Honour = Assistant,
    Consequence = Assistant,

    /// <summary>A substitute acting for an absent appointment holder.</summary>
    Substitute = 2,
    SKB = Substitute,
    Presence = Substitute,
    System = Substitute,
    Reader = Substitute,

    /// <summary>A successor working with documents of an appointment another person held before.</summary>
    Successor = 3,
    Chairman = Successor,
    RepresentativeAppointment = Successor,
    PersonalEmailProxy = Successor
}
