/*
 * Adds stamp and hide-options flags to the document download query.
 */
namespace Demands.Mobile.DTO.Queries
{
    public class DownloadOrderQueryMobileDTO : DownloadDocumentQueryMobileDTO
    {
        public bool AddStamp { get; set; }

        public bool HideOptions { get; set; }
    }
}
