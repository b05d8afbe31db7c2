namespace Demands.Mobile.DTO.Signatures.Approvements
{
    /// <summary>
    /// Состояние согласования документа
    /// </summary>
    public enum ApprovementState
    {
        /// <summary>
        /// Пересоздано
        /// </summary>
        NotStarted,
        /// <summary>
        /// В процессе
        /// </summary>
        Started,
        /// <summary>
        /// Согласованный
        /// </summary>
        Approved,
        /// <summary>
        /// Отклонение
        /// </summary>
        Refused,
        /// <summary>
        /// Отказано в согласовании
        /// </summary>
        Rejected
    }
}
