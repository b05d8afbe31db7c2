using Demands.DTO.Employee;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// The profile's note on a document.
/// </summary>
public class NoteStickerApiDTO : ApiDTO
{
    public DateTime Date { get; set; }

    public EmployeeApiDTO Author { get; set; }

    public string Text { get; set; }

    public string Parameters { get; set; }
}
