using System;

namespace Demands.Tablet.DTO.Command
{
    /// <summary>
    /// Базовый класс для команд
    /// </summary>
    public class DocumentCommandTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id документа
        /// </summary>
        public Guid DocumentId { get; set; }

        /// <summary>
        /// Id профиля
        /// </summary>
        public Guid ProfileId { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
        public string Type => GetType().Name;

        /// <summary>
        /// Информация о делагировании
        /// </summary>
        public DocumentCommandDelegationTabletDTO CommandDelegation { get; set; }
    }
}
