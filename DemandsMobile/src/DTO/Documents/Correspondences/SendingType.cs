namespace Demands.Mobile.DTO.Documents.Correspondences
{
    /// <summary>
    /// Тип адресации корреспонденции
    /// </summary>
    public enum SendingType
    {
        /// <summary>
        /// Непосредственный получатель
        /// </summary>
        Ordinary,
        /// <summary>
        /// Инфополучатель
        /// </summary>
        Copy
    }
}
