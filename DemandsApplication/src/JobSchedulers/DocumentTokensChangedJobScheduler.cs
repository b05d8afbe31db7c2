/*
 * Refreshes the search index and document relation graphs after document tokens change.
 * ScheduleAsync collapses the incoming jobs to distinct document IDs. It then either runs the
 * refresh inline or queues it as a high-priority job, depending on configuration.
 * ExecuteDocumentTokensChanged loads each document's details, starts the index and relation-graph
 * updates for it, waits for all of them and logs the elapsed time.
 */
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Jobs;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Application.JobSchedulers
{
    public class DocumentTokensChangedJobScheduler : JobScheduler<DocumentTokensChangedJob>
    {
        private ISearchEngine searchEngine;
        private IDocumentService documentApi;
        private DemandsConfiguration config;
        private ILogger<DocumentTokensChangedJobScheduler> logger;
        private IDocumentRelationService documentRelationService;

        public DocumentTokensChangedJobScheduler(ISearchEngine searchEngine, IDocumentService documentApi, DemandsConfiguration config,
            ILogger<DocumentTokensChangedJobScheduler> logger, IDocumentRelationService documentRelationService)
        {
            this.searchEngine = searchEngine;
            this.documentApi = documentApi;
            this.config = config;
            this.logger = logger;
            this.documentRelationService = documentRelationService;
        }

        protected override async Task ScheduleAsync(IEnumerable<DocumentTokensChangedJob> documentTokensChangedJobs)
        {
            // Materializing once avoids enumerating the source twice, and Distinct means three
            // jobs for the same document trigger only one refresh of it.
            var jobs = documentTokensChangedJobs.ToList();
            var documentIds = jobs.Select(x => x.DocumentId).Distinct().ToArray();
            var documentsIds = documentIds.Select(x => x.ToString()).ToCommaSeparatedString();
            if (documentIds.Any())
            {
                // With the flag set, the refresh is awaited inside the current call, so the caller
                // waits for it. Otherwise it is queued and this method returns right after
                // queuing.
                if (config.UpdateSearchIndexInWebRequestScope)
                {
                    logger.LogInformation("Run document indexing in web request scope for {DocumentsIds}", documentsIds);
                    await ExecuteDocumentTokensChanged(documentIds);
                }
                else
                {
                    logger.LogInformation("Schedule document indexing job for {DocumentsIds}", documentsIds);
                    JobStorage.ScheduleHighPriorityJob(() => ExecuteDocumentTokensChanged(documentIds));
                }
            }
        }

        public async Task ExecuteDocumentTokensChanged(Guid[] documentIds)
        {
            var documentIdsString = documentIds.Select(x => x.ToString()).ToCommaSeparatedString();
            logger.LogInformation("Start indexing documents {DocumentsIds}", documentIdsString);
            var start = Stopwatch.GetTimestamp();
            var tasks = new List<Task>();
            foreach (var documentId in documentIds)
            {
                // Details are fetched one document at a time, but the updates started for each
                // document are not awaited here, so they overlap with later fetches. A document
                // whose details come back null is skipped.
                var documentDetails = await documentApi.GetDetails(documentId);
                if (documentDetails == null)
                    continue;

                tasks.Add(searchEngine.Update(documentDetails));
                tasks.Add(documentRelationService.UpdateRelationGraphs(documentDetails.Document));
            }
            // If any update fails, WhenAll rethrows once all tasks have completed, and the finish
            // message is not logged.
            await Task.WhenAll(tasks);
            var elapsedMs = GetElapsedMilliseconds(start, Stopwatch.GetTimestamp());
            logger.LogInformation("Finish indexing documents {DocumentsIds} in {Elapsed} ms", documentIdsString, elapsedMs);
        }

        private static double GetElapsedMilliseconds(long start, long stop)
        {
            var timestampFrequency = Stopwatch.Frequency;
            // Converts Stopwatch ticks to milliseconds. With a frequency of 10,000,000 ticks per
            // second, a difference of 25,000,000 ticks gives 2500 ms.
            return (stop - start) * 1000.0 / timestampFrequency;
        }
    }
}
