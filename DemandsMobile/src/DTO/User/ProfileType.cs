/*
 * Profile kinds numbered 0 to 3, with Personal first and Successor last.
 */
namespace Demands.Mobile.DTO.User
{
    public enum ProfileType
    {
        Personal,
        Assistant,
        Substitute,
        Successor
    }
}
