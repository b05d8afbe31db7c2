using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO.Search
{
    /// <summary>
    /// Adds no members, so it serializes exactly like SearchQueryViewDTO; it exists as a separate
    /// type for converter lookup.
    /// </summary>
    public partial class TabViewDTO : SearchQueryViewDTO
    {

    }
}
