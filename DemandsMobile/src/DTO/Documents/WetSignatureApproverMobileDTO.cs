namespace Demands.Mobile.DTO.Documents
{
    /// <summary>
    /// A person who signs a paper copy, given by name and post as plain text rather than as an
    /// appointment.
    /// </summary>
    public class WetSignatureApproverMobileDTO : MobileDTO
    {
        /// <summary>
        /// Организация
        /// </summary>
        public string Organization { get; set; }
        /// <summary>
        /// Должность
        /// </summary>
        public string Post { get; set; }
        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Отчество
        /// </summary>
        public string MiddleName { get; set; }
        /// <summary>
        /// Фамилия
        /// </summary>
        public string LastName { get; set; }
    }
}
