/*
 * An errand document adds responsibles and an optional auto-implement flag, each tagged with a key
 * from ErrandMobileField.
 */
using Demands.Mobile.DTO.Command.Document;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Errands
{
    public class ErrandMobileDTO : DocumentMobileDTO
    {
        /// <summary>
        /// Reuses the responsible type nested in the set-responsibles command DTO.
        /// </summary>
        [CustomField(ErrandMobileField.TaskResponsibles)]
        public List<SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO> Responsibles { get; set; }
        [CustomField(ErrandMobileField.TaskAutoImplement)]
        public bool? AutoImplement { get; set; }
    }

    /// <summary>
    /// Public, unlike the other field key classes.
    /// </summary>
    public class ErrandMobileField
    {
        public const string TaskResponsibles = "taskResponsibles";
        public const string TaskAutoImplement = "taskAutoImplement";
    }
}
