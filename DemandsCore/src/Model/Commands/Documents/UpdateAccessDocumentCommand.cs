using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Changes who has access to the document.</summary>
public class UpdateAccessDocumentCommand : DocumentCommand
{
    /// <summary>Everyone who has access after the change.</summary>
    public List<Employee> Accessors { get; set; } = new();

    /// <summary>Filled when the command runs.</summary>
    public List<DocumentAccessPermission> AddedAccessPermissions { get; set; } = new();

    public List<DocumentAccessPermission> RemovedAccessPermissions { get; set; } = new();
}
