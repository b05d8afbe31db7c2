/*
 * One profile history entry: entry id, document id, date, number, title and subtitle, type text,
 * icon and a read flag.
 */
using System;

namespace Demands.Mobile.DTO.User
{
    public class ProfileHistoryItemMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public Guid DocumentId { get; set; }

        public DateTime Date { get; set; }

        public string Number { get; set; }

        public string SubTitle { get; set; }

        public string Type { get; set; }

        public IconMobileDTO Icon { get; set; }

        public string Title { get; set; }

        public bool IsRead { get; set; }
    }
}
