using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO;

public class AttachmentMobileDTO : MobileDTO
{
    public Guid Id { get; set; }

    /// <summary>
    /// Имя вложения (может быть задано пользователем).
    /// Включает расширение.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Расширение файла.
    /// </summary>
    public string Extension { get; set; }

    /// <summary>
    /// Размер файла.
    /// </summary>
    public long FileSize { get; set; }

    /// <summary>
    /// Вложение связанное с текущим.
    /// Если вложение преобразовано (к примеру в pdf),
    /// тогда экземпляр оригинального вложения приходит в это свойство.
    /// </summary>
    public AttachmentMobileDTO SameDocumentAttachment { get; set; }

    /// <summary>
    /// Вложенные подписи
    /// </summary>
    public IReadOnlyList<AttachmentMobileDTO> NestedAttachments { get; set; }

    /// <summary>
    /// Starts with an empty list so callers can enumerate it without a null check; a deserializer
    /// may still replace it.
    /// </summary>
    public AttachmentMobileDTO()
    {
        this.NestedAttachments = new List<AttachmentMobileDTO>();
    }
}
