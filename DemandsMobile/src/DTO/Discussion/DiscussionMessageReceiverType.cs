/*
 * Kinds of receiver for a discussion message, numbered 0 to 3 in declared order.
 */
namespace Demands.Mobile.DTO.Discussion
{
    public enum DiscussionMessageReceiverType
    {
        All,
        OrgUnit,
        Employee,
        Myself
    }
}
