/*
 * Two members: Male is 0 and Female is 1.
 */
namespace Demands.Mobile.DTO.Employee
{
    public enum Gender
    {
        Male,
        Female,
    }
}
