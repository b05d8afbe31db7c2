/*
 * Declares a service interface with no members to implement.
 */
namespace Demands.Services;

public interface IWorkCalendarService
{
}
