/*
 * Gives the shared tab counter logging pipeline what it needs for a tasks search query: the tab
 * id, skip and count are read from the query. The returned count comes from casting the result to
 * a list of list item groups.
 */
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Services;
using Microsoft.Extensions.Logging;
using System;

namespace Demands.Web.DebugPipelines
{
    public class SearchTasksTabCounterPipeline : TabCounterLogPipeline<SearchTasksQueryViewDTO>
    {
        public SearchTasksTabCounterPipeline(IUserService userService, ILogger<TabCounterLogPipeline<SearchTasksQueryViewDTO>> logger) : base(userService, logger) { }

        protected override Func<SearchTasksQueryViewDTO, Guid> TabId => x => x.TabId;

        protected override Func<SearchTasksQueryViewDTO, int> Skip => x => x.Skip;

        protected override Func<SearchTasksQueryViewDTO, int> Count => x => x.Count;

        /// <summary>
        /// An InvalidCastException is thrown here if the handler returns anything other than
        /// exactly this list type.
        /// </summary>
        protected override Func<object, int> ResultCount => (x) => ((List<Application.View.DTO.DocumentLists.ListItemGroupViewDTO>)x).Count;
    }
}
