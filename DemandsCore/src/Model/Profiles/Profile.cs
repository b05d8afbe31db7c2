using System.Security.Cryptography;
using System.Text;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Profiles;

/// <summary>
/// A way an employee (<see cref="RealEmployee"/>) acts in the system: on an appointment, as himself,
/// as assistant, substitute or successor. Two profiles with the same type, employee and
/// appointment are the same profile: the id is derived from those three.
/// </summary>
public class Profile : IEquatable<Profile>
{
    public Profile(ProfileType type, Employee realEmployee, Appointment appointment)
    {
        Type = type;
        RealEmployee = realEmployee;
        Appointment = appointment;
        Id = GenerateId(type, realEmployee?.Id ?? Guid.Empty, appointment?.Id ?? Guid.Empty);
    }

    public Guid Id { get; }

    public ProfileType Type { get; }

    /// <summary>The person who actually works under the profile.</summary>
    public Employee RealEmployee { get; }

    /// <summary>The appointment the profile acts on.</summary>
    public Appointment Appointment { get; }

    /// <summary>The holder of the appointment (for a personal profile, the real employee).</summary>
    public Employee Employee => Appointment?.Employee;

    /// <summary>
    /// A profile can be used while its appointment is active; a successor profile is always usable,
    /// since it exists precisely for appointments that ended.
    /// </summary>
    public bool IsEnabled => Type == ProfileType.Successor || Appointment?.IsActive == true;

    public static Profile CreatePersonal(Employee employee, Appointment appointment)
        => new(ProfileType.Personal, employee, appointment);

    public static Profile CreateAssistant(Employee assistant, Appointment appointment)
        => new(ProfileType.Assistant, assistant, appointment);

    public static Profile CreateSubstitute(Employee substitute, Appointment appointment)
        => new(ProfileType.Substitute, substitute, appointment);

    public static Profile CreateSuccessor(Employee successor, Appointment appointment)
        => new(ProfileType.Successor, successor, appointment);

    /// <summary>A signature of this profile made now.</summary>
    public Signature GetSignature(string comment = null) => new(this, comment);

    /// <summary>
    /// Deterministic id of a profile: a name-based (version 5 style) Guid over the type, the real
    /// employee id and the appointment id, so a profile rebuilt from stored ids gets the same id.
    /// </summary>
    public static Guid GenerateId(ProfileType type, Guid realEmployeeId, Guid appointmentId)
    {
        var name = $"{(int)type}:{realEmployeeId:N}:{appointmentId:N}";
        var hash = SHA1.HashData(Encoding.UTF8.GetBytes(name));
        var bytes = new byte[16];
        Array.Copy(hash, bytes, 16);
        // Version 5 and RFC 4122 variant bits.
        bytes[6] = (byte)((bytes[6] & 0x0F) | 0x50);
        bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
        return new Guid(bytes, bigEndian: true);
    }

    public bool Equals(Profile other) => other is not null && Id == other.Id;

    public override bool Equals(object obj) => Equals(obj as Profile);

    public override int GetHashCode() => Id.GetHashCode();

    public static bool operator ==(Profile left, Profile right) => Equals(left, right);

    public static bool operator !=(Profile left, Profile right) => !Equals(left, right);

    public override string ToString()
        => $"{Type}: {RealEmployee?.GetLastNameWithInitials()} / {Appointment?.PostName}";
}
