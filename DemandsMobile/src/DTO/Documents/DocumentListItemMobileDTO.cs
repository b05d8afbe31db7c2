/*
 * Describes one row of a document list: its identity and sort key, its text fields, and the icons
 * and plates for the row's left, middle and right areas.
 */
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentListItemMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Held as a long, so it can carry values beyond the int range.
        /// </summary>
        public long SortOrder { get; set; }
        public IconMobileDTO Icon { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentTypeHint { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Date { get; set; }
        public string Author { get; set; }
        public IconMobileDTO LeftIcon { get; set; }
        public PlateMobileDTO LeftPlate { get; set; }
        public PlateMobileDTO MiddlePlate { get; set; }
        public PlateMobileDTO RightPlate { get; set; }
        /// <summary>
        /// The three collections start as empty arrays, so they are not null unless a caller sets
        /// null; the other reference properties start null.
        /// </summary>
        public IReadOnlyCollection<IconMobileDTO> States
        {
            get; set;
        } = Array.Empty<IconMobileDTO>();
        public IReadOnlyCollection<BadgeMobileDTO> Badges { get; set; } = Array.Empty<BadgeMobileDTO>();
        public IReadOnlyCollection<IconMobileDTO> MiddleIcons { get; set; } = Array.Empty<IconMobileDTO>();
    }
}
