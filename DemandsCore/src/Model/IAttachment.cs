namespace Demands.Core.Model;

/// <summary>A file known by id and name: an attachment of a document or a file with its content.</summary>
public interface IAttachment
{
    Guid Id { get; }

    string FileName { get; }
}
