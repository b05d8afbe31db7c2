/*
 * Holds one person acting for a contractor: name parts, gender, post and the person's own
 * contacts.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Contractors;

/// <summary>A person who acts for a contractor.</summary>
public class ContractorRepresentative
{
    /// <summary>
    /// Each new instance gets a fresh id unless one is assigned.
    /// </summary>
    public Guid Id { get; set; } = Guid.NewGuid();

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string MiddleName { get; set; }

    public Gender Gender { get; set; }

    /// <summary>The representative's post at the contractor.</summary>
    public string Post { get; set; }

    public List<ContractorContact> Contacts { get; set; } = new();

    /// <summary>
    /// Blank parts are skipped, so a missing middle name gives "Last First" with no trailing space.
    /// </summary>
    public override string ToString() => string.Join(" ", new[] { LastName, FirstName, MiddleName }.Where(x => !string.IsNullOrWhiteSpace(x)));
}
