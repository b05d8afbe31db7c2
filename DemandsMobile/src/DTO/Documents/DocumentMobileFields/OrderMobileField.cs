/*
 * String keys for order custom fields, shared by OrderMobileDTO, its subclasses and
 * OrderAcquaintanceMobileDTO, which reuses the OrderNumber key.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    /// <summary>
    /// Internal by default, so these keys are visible only inside this assembly.
    /// </summary>
    class OrderMobileField
    {
        public const string OrderNumber = "orderNumber";
        public const string OrderPreamble = "orderPreamble";
        public const string OrderWetSignatureApprovers = "orderWetSignatureApprovers";
        public const string OrderWetSignatureAcquaintance = "orderWetSignatureAcquaintance";
        public const string OrderAttachmentsDescriptions = "orderAttachmentsDescriptions";
        public const string OrderWetSignatureAcquaintanceAttachmentId = "orderWetSignatureAcquaintanceAttachmentId";
        public const string Organization = "organization";
        public const string OrderDistributionList = "orderDistributionList";
        public const string DirectiveForm = "directiveForm";
        /// <summary>
        /// SubstitutionPeriod, Absentee, Substitutes and Arrangement tag properties on both the
        /// substitution order and the substitution directive.
        /// </summary>
        public const string SubstitutionPeriod = "substitutionPeriod";
        public const string Absentee = "absentee";
        public const string Substitutes = "substitutes";
        public const string Arrangement = "arrangement";
        public const string IsForcedWorkload = "isForcedWorkload";
        public const string WorkOnHolidaysOrgUnit = "workOnHolidaysOrgUnit";
        public const string WorkOnHolidaysGroups = "workOnHolidaysGroups";
        public const string WorkOnHolidaysDate = "workOnHolidaysDate";
        public const string WorkOnHolidaysLocations = "workOnHolidaysLocations";
        /// <summary>
        /// The value orderSupervisor differs from the constant name;
        /// WorkOnHolidaysOrderMobileDTO.FunctionalManager is tagged with it.
        /// </summary>
        public const string OrderFunctionalManager = "orderSupervisor";
    }
}
