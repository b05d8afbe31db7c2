/*
 * Abstract base shared by the document commands: each subclass supplies a fixed CommandTypeName,
 * while RequestName and Type both report the runtime class name, such as
 * AcceptDocumentCommandMobileDTO.
 */
using System;
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Request;

namespace Demands.Mobile.DTO.Command
{
    public abstract class DocumentCommandMobileDTO : MobileDTO, IDocumentCommandDTO
    {
        /// <summary>
        /// Each subclass returns its class name without the MobileDTO suffix as a literal, so
        /// renaming a class does not change this value.
        /// </summary>
        public abstract string CommandTypeName { get; }
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid DocumentTypeId { get; set; }
        public string RequestName => GetType().Name;
        public Guid ProfileId { get; set; }
        /// <summary>
        /// Written first by the JSON converter itself, so it is not serialized as a member.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Type => GetType().Name;

        public ProfileMobileDTO Profile { get; set; }
        public string CommandTitle { get; set; }

        public ValidationResultMobileDTO ValidationResult { get; set; }
        public Guid? DelegationProfileId
        {
            get;
        }
    }
}
