/*
 * Holds string constants naming document list groupings; None is null rather than a string key.
 */
namespace Demands.Application.View.DTO.DocumentLists
{
    public static class ListItemGroup
    {
        public const string None = null;
        public const string Responsible = "Responsible";
        public const string OrgUnit = "OrgUnit";
        public const string Document = "Document";
        public const string Deadline = "Deadline";
    }
}
