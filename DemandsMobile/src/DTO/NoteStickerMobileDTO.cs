using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Mobile.DTO;

public class NoteStickerMobileDTO : MobileDTO
{
    /// <summary>
    /// Текст заметки.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Автор.
    /// </summary>
    public EmployeeMobileDTO Author { get; set; }

    /// <summary>
    /// Дата создания.
    /// </summary>
    public DateTime Date { get; set; }

    /// <summary>
    /// Параметры.
    /// </summary>
    public string Parameters { get; set; }

    /// <summary>
    /// Parameterless constructor, kept for deserialization.
    /// </summary>
    public NoteStickerMobileDTO()
    {
    }
}
