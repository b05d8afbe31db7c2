namespace Demands.Mobile.DTO.Signatures.Approvements
{
    /// <summary>
    /// Специфическое назначение согласования. Производится путем вызова WebAPI из модуля Documents.WebAPI
    /// </summary>
    public static class ApprovementPurpose
    {
        /// <summary>
        /// Стадия предварительного согласования. Подлежит применению в СЭД 2.0
        /// </summary>
        public const string Ratification = "Ratification";

        /// <summary>
        /// Стадия обязательного согласования. Подлежит применению в СЭД 2.0
        /// </summary>
        public const string ReceiverApproving = "ReceiverApproving";


        /// <summary>
        /// These purposes are passed as plain strings, so each value must match exactly what the
        /// server uses.
        /// </summary>
        public const string InnerEmployeeApproving = "InnerEmployeeApproving";
        public const string InnerChiefApproving = "InnerChiefApproving";
        public const string OuterApproving = "OuterApproving";

    /// <summary>
    /// Also a string purpose, which must match exactly.
    /// </summary>
    public const string WetRatification = "WetRatification";
    }
}
