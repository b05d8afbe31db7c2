using System;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Представление файла с областями подписей
    /// </summary>
    public class DocumentFileTabletDTO : TabletDTO
    {
        public byte[] Value { get; set; }

        public SignatureRegionTabletDTO[] SignatureRegions { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentFileTabletDTO()
        {
            // Defaults to an empty array so callers can iterate it without a null check when the
            // server omits the field.
            SignatureRegions = Array.Empty<SignatureRegionTabletDTO>();
        }
    }
}
