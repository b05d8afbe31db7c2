namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Описание передаваемого файла
    /// </summary>
    public class FileTabletDTO
    {
        /// <summary>
        /// Данные файла
        /// </summary>
        public byte[] Value { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя файла</param>
        /// <param name="value">Значение</param>
        public FileTabletDTO(string name, byte[] value)
        {
            // Both values are stored as given; a null name or null bytes are not rejected.
            Name = name;
            Value = value;
        }
    }
}
