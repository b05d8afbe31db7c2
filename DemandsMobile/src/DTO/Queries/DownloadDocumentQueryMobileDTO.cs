/*
 * Extends the document query with four flag pairs, each an Add option beside a matching Can value.
 */
namespace Demands.Mobile.DTO.Queries
{
    public class DownloadDocumentQueryMobileDTO : DocumentQueryMobileDTO
    {
        /// <summary>
        /// Nothing here ties an Add flag to its Can flag; all default to false.
        /// </summary>
        public bool AddAcquaintance { get; set; }

        public bool CanAddAcquaintance { get; set; }

        public bool AddImplementation { get; set; }

        public bool CanAddImplementation { get; set; }

        public bool AddAttachments { get; set; }

        public bool CanAddAttachments { get; set; }

        public bool AddVerification { get; set; }

        public bool CanAddVerification { get; set; }
    }
}
