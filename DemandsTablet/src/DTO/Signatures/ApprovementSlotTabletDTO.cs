namespace Demands.Tablet.DTO.Signatures
{
    /// <summary>
    /// Слот подписи для согласования, автоматически подписывающий принятым статусом
    /// </summary>
    public class ApprovementSlotTabletDTO : SignatureSlotTabletDTO
    {
        /// <summary>
        /// Требуется ли УЭП
        /// Слот можно использовать только если получится поставить УЭП 
        /// Актуально только для Таблеток
        /// </summary>
        public bool DigitalSignatureRequired { get; set; }
    }
}
