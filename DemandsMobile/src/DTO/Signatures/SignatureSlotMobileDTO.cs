/*
 * A slot with id, icon, title, subtitles and comment; the constructor starts Subtitles as an empty
 * array instead of null.
 */
using System;

namespace Demands.Mobile.DTO.Signatures
{
    public class SignatureSlotMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public IconMobileDTO Icon { get; set; }

        public string Title { get; set; }

        public string[] Subtitles { get; set; }

        public string Comment { get; set; }

        public SignatureSlotMobileDTO()
        {
            Subtitles = Array.Empty<string>();
        }
    }
}
