/*
 * The base order document: organization, preamble, number, wet-signature people, scanned copy,
 * distribution list and attachment descriptions, each tagged with a field key.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Directive, personnel, substitution and work-on-holidays orders derive from this class and
    /// inherit its tagged properties.
    /// </summary>
    public class OrderMobileDTO : DocumentMobileDTO
    {
        [CustomField(OrderMobileField.Organization)]
        public OrgUnitMobileDTO Organization { get; set; }
        [CustomField(OrderMobileField.OrderPreamble)]
        public string Preamble { get; set; } = default!;
        [CustomField(OrderMobileField.OrderNumber)]
        public OrderNumberMobileDTO OrderNumber { get; set; } = default!;
        /// <summary>
        /// Unassigned properties stay null; WetSignatureAcquaintanceAttachmentId is a nullable Guid
        /// and also defaults to null.
        /// </summary>
        [CustomField(OrderMobileField.OrderWetSignatureAcquaintance)]
        public List<AppointmentMobileDTO> WetSignatureAcquaintance { get; set; }
        [CustomField(OrderMobileField.OrderWetSignatureApprovers)]
        public List<WetSignatureApproverMobileDTO> WetSignatureApprovers { get; set; }
        /// <summary>
        /// Uses the generic ScannedDocument key rather than an order-specific one.
        /// </summary>
        [CustomField(DocumentMobileField.ScannedDocument)]
        public AttachmentMobileDTO ScannedDocument { get; set; }
        [CustomField(OrderMobileField.OrderDistributionList)]
        public List<AppointmentMobileDTO> DistributionList { get; set; }
        [CustomField(OrderMobileField.OrderWetSignatureAcquaintanceAttachmentId)]
        public Guid? WetSignatureAcquaintanceAttachmentId { get; set; }
        [CustomField(OrderMobileField.OrderAttachmentsDescriptions)]
        public List<string> AttachmentsDescriptions { get; set; }
    }
}
