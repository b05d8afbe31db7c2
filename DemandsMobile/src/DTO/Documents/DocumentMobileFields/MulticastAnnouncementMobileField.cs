/*
 * Keys for multicast announcement fields; the receivers key value lacks the OrgUnits suffix that
 * its constant name carries.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    class MulticastAnnouncementMobileField
    {
        public const string MulticastAnnouncementReceiversOrgUnits = "multicastAnnouncementReceivers";
        public const string MulticastAnnouncementImportant = "multicastAnnouncementImportant";
    }
}
