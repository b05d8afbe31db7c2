/*
 * Document kinds as plain enum values numbered from 0 in declared order. Inserting or reordering
 * members changes the number of every member that follows.
 */
namespace Demands.Mobile.DTO.Documents {
    public enum DocumentDTOType
    {
        IncomingCorrespondence,
        OutgoingCorrespondenceEntry,
        OutgoingCorrespondence,
        Errand,
        MeetingProtocol,
        MulticastAnnouncement,
        OrderAcquaintance,
        Directive,
        Order,
        PersonnelOrder,
        SubstitutionOrder,
        SubstitutionDirective,
        WorkOnHolidaysOrder,
        VacationOrder,
        VacationRequest,
        Demand,
        SupportRequest
    }
}
