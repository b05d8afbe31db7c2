namespace Demands.Mobile.DTO.Signatures.Implementations
{
    /// <summary>
    /// Состояние запроса изменения срока исполнения поручения
    /// </summary>
    public enum DeadlinePostponementState
    {
        /// <summary>
        /// Предложено
        /// </summary>
        Proposed,
        /// <summary>
        /// Принято
        /// </summary>
        Accepted,
        /// <summary>
        /// Отклонено
        /// </summary>
        Rejected,
        /// <summary>
        /// Отменено
        /// </summary>
        Cancelled
    }
}
