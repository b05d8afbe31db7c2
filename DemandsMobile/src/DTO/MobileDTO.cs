/*
 * Empty abstract base from which most types here derive; it adds no members.
 */
namespace Demands.Mobile.DTO
{
    public abstract class MobileDTO
    {
    }
}
