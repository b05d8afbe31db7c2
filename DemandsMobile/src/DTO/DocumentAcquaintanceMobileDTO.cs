using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO;

/// <summary>
/// Элемент списка ознакомления документа.
/// </summary>
public class DocumentAcquaintanceMobileDTO : MobileDTO
{
    /// <summary>
    /// Назначение, на котором исполняется документ
    /// </summary>
    public AppointmentMobileDTO Appointment { get; set; }

    /// <summary>
    /// Подразделение в котором исполняется документ
    /// </summary>
    /// <remarks>Заполняется когда исполнитель не указан</remarks>
    public OrgUnitMobileDTO OrgUnit { get; set; }

    /// <summary>
    /// Является ли элемент подчиненным.
    /// </summary>
    public bool IsSubordinate { get; set; }

    /// <summary>
    /// Описывает ответственного исполнителя в резолюции.
    /// </summary>
    public SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO Responsible { get; set; }
}
