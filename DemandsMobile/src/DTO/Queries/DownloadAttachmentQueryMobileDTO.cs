/*
 * Extends the document query with an attachment id, download-mode strings, a preview extension and
 * a set of available modes.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Queries
{
    public class DownloadAttachmentQueryMobileDTO : DocumentQueryMobileDTO
    {
        public Guid AttachmentId { get; set; }

        public string DownloadMode { get; set; }

        public string ForcedDownloadMode { get; set; }

        public string PreviewExtension { get; set; }

        /// <summary>
        /// Starts as an empty set; being a HashSet, it drops duplicate mode strings.
        /// </summary>
        public HashSet<string> AvailableDownloadModes { get; set; } = new();
    }
}
