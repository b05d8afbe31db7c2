/*
 * Declares the DeadlineGroupName type, which has no members.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class DeadlineGroupName
{
}
