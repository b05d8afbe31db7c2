/*
 * Builds the entries of the document access list. The author entry gets a fixed caption; each
 * access permission gets a caption that joins the reason text, the date and, when set, the
 * granter's name.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Application.View.QueryHandlers
{
    public partial class DocumentAccessQueryViewHandler
    {
        /// <summary>The author, who always has access.</summary>
        private static DocumentAccessReceiverViewDTO CreateAuthorReceiver(Document document) => new()
        {
            Employee = document.AuthorProfile.RealEmployee.ToDetailsViewDTO(),
            Subtitles = new List<string> { "Автор документа" }
        };

        /// <summary>An employee given access: why and when, and by whom when known.</summary>
        private DocumentAccessReceiverViewDTO CreateAccessPermissionReceiver(DocumentAccessPermission permission)
        {
            // The date is written as day, full month name and four-digit year, in the current
            // culture.
            var subtitle = $"{GetObjectivePartString(permission)} {permission.Date:d MMMM yyyy}";
            // Without a granter, the caption ends at the date.
            if (permission.Granter != null)
                subtitle += $" от {permission.Granter.GetLastNameWithInitials()}";

            return new DocumentAccessReceiverViewDTO
            {
                Employee = permission.ReceiverEmployee.ToDetailsViewDTO(),
                Subtitles = new List<string> { subtitle }
            };
        }
    }
}
