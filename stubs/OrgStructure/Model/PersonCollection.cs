// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// The people of the organisation. Changes are applied to the loaded organisation (the stand-in
/// keeps no store of its own), so a refresh from the source drops them.
/// </summary>
public class PersonCollection : EntityCollection<Person>
{
    internal PersonCollection(Organization organization) : base(organization)
    {
    }

    public Task AddDigitalSignature(AddDigitalSignatureRequest request)
    {
        var person = request.Person ?? throw new ArgumentException("No person given", nameof(request));
        var signature = new DigitalSignature
        {
            Id = request.Id,
            Person = person,
            SerialNumber = request.SerialNumber,
            ValidFromDate = request.ValidFromDate,
            ValidToDate = request.ValidToDate,
            CertificateOwner = request.CertificateOwner,
            Organization = request.Organization
        };
        return person.Change(() =>
        {
            person.Signatures.RemoveAll(x => x.Id == signature.Id);
            person.Signatures.Add(signature);
        });
    }

    public Task RemoveDigitalSignature(Person person, DigitalSignature signature) =>
        person.Change(() => person.Signatures.RemoveAll(x => x.Id == signature.Id));

    public Task SaveFacsimile(SaveFacsimileRequest request)
    {
        var person = request.Person ?? throw new ArgumentException("No person given", nameof(request));
        var facsimile = new PersonFacsimile
        {
            ValueType = request.ValueType,
            Value = request.Value,
            Width = request.Width,
            Height = request.Height,
            Baseline = request.Baseline
        };
        return person.Change(() => person.FacsimileMap[request.ValueType] = facsimile);
    }

    public Task RemoveFacsimile(RemoveFacsimileRequest request)
    {
        var person = request.Person ?? throw new ArgumentException("No person given", nameof(request));
        return person.Change(() => person.FacsimileMap.Remove(request.ValueType));
    }
}
