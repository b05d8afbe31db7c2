namespace Demands.Application.View.DTO.Search
{
    public partial class TabViewDTO
    {
        /// <summary>Number of documents of the tab that need attention; null when there are none.</summary>
        public int? Counter { get; set; }
    }
}
