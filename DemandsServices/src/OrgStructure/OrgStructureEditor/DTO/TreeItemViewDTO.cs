namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>
/// A node of the org structure tree: the object it shows, its plates, how many staff positions and
/// units lie below it, and (once asked for) its children. The client posts it back to get the
/// children.
/// </summary>
public class TreeItemViewDTO
{
    public OrgItemViewDTO OrgItem { get; set; }

    public TreeExpandBehavior ExpandBehavior { get; set; }

    public int StaffPositionChildrenCount { get; set; }

    public int OrgUnitChildrenCount { get; set; }

    public List<PlateViewDTO> PlateRow { get; set; } = new();

    public List<TreeItemViewDTO> Children { get; set; }
}
