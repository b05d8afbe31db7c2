using System;

namespace Demands.Tablet.DTO.Signatures
{
    /// <summary>
    /// Описание слота, в который можно проставить подпись
    /// </summary>
    public class SignatureSlotTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id слота
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Иконка
        /// </summary>
        public StatusIcon Icon { get; set; }

        /// <summary>
        /// Заголовок
        /// Пример:
        /// Согласовал
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Подзаголовок
        /// Пример:
        /// Фамилия И.О.
        /// </summary>
        public string Subtitle { get; set; }
    }
}
