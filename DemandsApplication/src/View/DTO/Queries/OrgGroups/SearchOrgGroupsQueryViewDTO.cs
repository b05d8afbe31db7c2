/*
 * Paged term search over org groups, using Skip and Count.
 */
namespace Demands.Application.View.DTO.Queries.OrgGroups;

public class SearchOrgGroupsQueryViewDTO : QueryViewDTO
{
    public string Term { get; set; }

    public int Skip { get; set; }

    public int Count { get; set; }
}
