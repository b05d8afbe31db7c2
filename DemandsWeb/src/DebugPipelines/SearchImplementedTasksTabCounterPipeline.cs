/*
 * Gives the shared tab counter logging pipeline what it needs for an implemented tasks search
 * query: the tab id, skip and count come from the query. The result count is read by casting the
 * handler's result to a list of list item groups.
 */
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Services;
using Microsoft.Extensions.Logging;
using System;

namespace Demands.Web.DebugPipelines
{
    public class SearchImplementedTasksTabCounterPipeline : TabCounterLogPipeline<SearchImplementedTasksQueryViewDTO>
    {
        public SearchImplementedTasksTabCounterPipeline(IUserService userService, ILogger<TabCounterLogPipeline<SearchImplementedTasksQueryViewDTO>> logger) : base(userService, logger ){}

        protected override Func<SearchImplementedTasksQueryViewDTO, Guid> TabId => x => x.TabId;

        protected override Func<SearchImplementedTasksQueryViewDTO, int> Skip => x => x.Skip;

        protected override Func<SearchImplementedTasksQueryViewDTO,int> Count => x => x.Count;

        /// <summary>
        /// Counts groups, not the items inside them, so the logged figure can differ from a flat
        /// item count even when the page is full.
        /// </summary>
        protected override Func<object, int> ResultCount => (x) => ((List<Application.View.DTO.DocumentLists.ListItemGroupViewDTO>)x).Count;
    }
}
