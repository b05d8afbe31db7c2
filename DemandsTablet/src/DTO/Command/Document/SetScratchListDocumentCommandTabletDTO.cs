using Demands.Tablet.DTO.Signatures;
using Demands.Tablet.DTO.Employee;
using System;
using System.Collections.Generic;

namespace Demands.Tablet.DTO.Command.Document
{
    /// <summary>
    /// Команда обновления рукописей документа
    /// </summary>
    public class SetScratchListDocumentCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public SetScratchListDocumentCommandTabletDTO()
        {
            // Starts empty. This list holds the nested ScratchTabletDTO type, which is a separate
            // type from DTO.Document.ScratchTabletDTO and has no Target.
            Scratches = new List<ScratchTabletDTO>();
        }
        
        /// <summary>
        /// Id списка рукописей
        /// </summary>
        public Guid ListId { get; set; }

        /// <summary>
        /// Рукописи
        /// </summary>
        public List<ScratchTabletDTO> Scratches { get; set; }

        /// <summary>
        /// Рукопись
        /// </summary>
        public class ScratchTabletDTO
        {
            /// <summary>
            /// Id резолюции
            /// </summary>
            public Guid Id { get; set; }

            /// <summary>
            /// Id вложения для связи с ним
            /// </summary>
            public Guid? AttachmentId { get; set; }
        }
    }
}
