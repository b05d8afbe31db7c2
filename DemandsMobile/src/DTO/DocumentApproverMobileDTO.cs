using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO;

/// <summary>
/// Элемент списка согласования документа.
/// </summary>
public class DocumentApproverMobileDTO : MobileDTO
{
    /// <summary>
    /// Назначение согласующего.
    /// </summary>
    public AppointmentMobileDTO Appointment { get; set; }

    /// <summary>Цель согласования.</summary>
    public string Purpose { get; set; }
    
    /// <summary>
    /// Порядок согласования.
    /// </summary>
    public int Order { get; set; }
    
    /// <summary>
    /// Только для чтения.
    /// </summary>
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Доступность изменения порядка согласования.
    /// </summary>
    public bool IsOrderReadOnly { get; set; }
}
