namespace Demands.Core.Model.Organization;

/// <summary>
/// Whom a qualified signature certificate was issued to.
/// </summary>
public enum DigitalSignatureCertificateOwner
{
    /// <summary>A private person (the employee himself).</summary>
    Person,

    /// <summary>An organisation (legal entity), the employee acting as its representative.</summary>
    Organization
}
