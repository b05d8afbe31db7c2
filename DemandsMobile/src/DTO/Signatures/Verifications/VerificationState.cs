namespace Demands.Mobile.DTO.Signatures.Verifications
{
    /// <summary>
    /// Состояние подтверждения в рамках сценария проверки документов
    /// </summary>
    public enum VerificationState
    {
        /// <summary>
        /// The numbers are fixed explicitly and are not in declaration order. Pending is 3 even
        /// though it is listed second.
        /// </summary>
        NotStarted = 0,
        /// <summary>
        /// Пересоздано
        /// </summary>
        Pending = 3,
        /// <summary>
        /// В процессе
        /// </summary>
        Started = 1,
        /// <summary>
        /// Подтвержденный
        /// </summary>
        Verified = 2
    }
}
