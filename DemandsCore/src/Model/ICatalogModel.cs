namespace Demands.Core.Model;

/// <summary>
/// A record of a master-data catalog (e.g. a contractor). <see cref="Id"/> is the id of this
/// version of the record; <see cref="ModelId"/> the id shared by all its versions, set when the
/// record is first stored.
/// </summary>
public interface ICatalogModel
{
    Guid Id { get; set; }
    Guid? ModelId { get; set; }
}
