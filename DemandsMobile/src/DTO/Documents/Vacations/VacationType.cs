/*
 * A vacation type's name and code, settable only during initialization.
 */
namespace Demands.Mobile.DTO.Documents.Vacations
{
    public class VacationType : MobileDTO
    {
        public string Name { get; init; }
        public string Code { get; init; }
    }
}
