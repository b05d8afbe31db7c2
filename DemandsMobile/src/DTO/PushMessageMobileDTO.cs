/*
 * Carries a push message type with receiver identifiers, notification text, title and urgency, a
 * URL, and an external-delivery flag.
 */
using System;

namespace Demands.Mobile.DTO
{
    public class PushMessageMobileDTO : MobileDTO
    {
        public string Type { get; set; }

        public Guid ReceiverProfileId { get; set; }

        public Guid ReceiverId { get; set; }

        public Guid ReceiverOrgUnitId { get; set; }

        /// <summary>
        /// Only the domain id is nullable; the other receiver ids read as Guid.Empty when unset.
        /// </summary>
        public Guid? ReceiverDomainId { get; set; }

        public string ReceiverLogin { get; set; }

        public bool NotifyViaExternalServices { get; set; }

        public string NotificationText { get; set; }

        public string NotificationTitle { get; set; }

        public bool NotificationIsUrgent { get; set; }

        public string Url { get; set; }
    }
}
