using Demands.DTO.Command;
using Demands.DTO.Employee;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A command executed on a document.
/// </summary>
public class DocumentHistoryItemApiDTO : ApiDTO
{
    public ProfileApiDTO Profile { get; set; }

    public DateTime Date { get; set; }

    public string CommandType { get; set; }

    public DocumentCommandApiDTO CommandApiDTO { get; set; }
}
