namespace Demands.Mobile.DTO.Signatures
{
    /// <summary>
    /// Типы списков подписей
    /// </summary>
    public enum SignatureSlotListType
    {
        /// <summary>
        /// Согласование
        /// </summary>
        Approvement,

        /// <summary>
        /// Предварительное согласование
        /// </summary>
        Preapprovement,

        /// <summary>
        /// Ознакомление
        /// </summary>
        Acquaintance,

        /// <summary>
        /// Личное ознакомление
        /// </summary>
        PersonalAcquaintance,

        /// <summary>
        /// Исполнение
        /// </summary>
        Implementation,

        /// <summary>
        /// Выдача оригинала
        /// </summary>
        OriginalIssue,

        /// <summary>
        /// Наделение допполномочиями
        /// </summary>
        Empowerment
    }
}
