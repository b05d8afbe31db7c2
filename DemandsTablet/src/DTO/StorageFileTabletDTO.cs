using System;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Содержимое файла документа
    /// </summary>
    public class StorageFileTabletDTO
    {
        /// <summary>
        /// Id файла
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Тело файла
        /// </summary>
        public byte[] FileBody { get; set; }
    }
}
