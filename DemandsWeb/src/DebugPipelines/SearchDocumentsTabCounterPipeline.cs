/*
 * Gives the shared tab counter logging pipeline what it needs for a document search query: the tab
 * id, skip and count are read straight from the query. The number of returned rows is found by
 * casting the handler's result to a list of document list items, so a result of any other type
 * makes the cast throw.
 */
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Services;
using Microsoft.Extensions.Logging;
using System;

namespace Demands.Web.DebugPipelines
{
    public class SearchDocumentsTabCounterPipeline : TabCounterLogPipeline<SearchDocumentsQueryViewDTO>
    {

        public SearchDocumentsTabCounterPipeline(IUserService userService, ILogger<TabCounterLogPipeline<SearchDocumentsQueryViewDTO>> logger) : base(userService, logger) { }

        protected override Func<SearchDocumentsQueryViewDTO, Guid> TabId => x => x.TabId;

        protected override Func<SearchDocumentsQueryViewDTO, int> Skip => x => x.Skip;

        protected override Func<SearchDocumentsQueryViewDTO, int> Count => x => x.Count;

        /// <summary>
        /// The count is of document list items, so it can be compared directly with the requested
        /// Count page size.
        /// </summary>
        protected override Func<object, int> ResultCount => (x) => ((List<Application.View.DTO.DocumentLists.DocumentListItemViewDTO>)x).Count;
    }
}
