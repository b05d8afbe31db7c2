/*
 * Builds the fixed list of document tabs shown on the tablet, once per instance, in the
 * constructor. Each tab has a constant id, a sort token with a direction, and a filter token made
 * by the token factory from the document user status.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Core.Data.Interfaces;
using Demands.Services.Search;

namespace Demands.Application.Tablet
{
    public class SectionTabletService : TabletService
    {
        private readonly List<Tab> _tabs;

        /// <summary>
        /// Returns the same list instance on every call, so any change a caller makes to it or to
        /// its tabs is seen by later callers.
        /// </summary>
        public List<Tab> Get() => this._tabs;

        public SectionTabletService(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokenFactory)
        {
            // The Tokens collection initializers add to the collection that each Tab already holds
            // rather than assigning a new one. The second tab does not set AttentionItemIds, so it
            // keeps the Tab default.
            this._tabs = new List<Tab>
            {
                new()
                {
                    // The first tab filters on UnderConsideration and shows the most recently
                    // delivered approvements first.
                    Id = new Guid("{142D356F-A5DA-42EF-8417-8068CCBA4715}"),
                    Name = "На подписи",
                    SortTokenDefinition = tokenDefinitions.LastApprovementDeliveryTime,
                    SortDirection = SortDirection.Descending,
                    AttentionItemIds = [],
                    Tokens =
                    {
                        tokenFactory.Create(tokenDefinitions.DocumentUserStatus, DocumentUserStatus.UnderConsideration)
                    }
                },
                new()
                {
                    Id = new Guid("{0E23D7AC-2FED-479C-BC14-27408AC762FA}"),
                    Name = "Рассмотренные",
                    SortTokenDefinition = tokenDefinitions.LastApprovementTime,
                    SortDirection = SortDirection.Ascending,
                    Tokens =
                    {
                        tokenFactory.Create(tokenDefinitions.DocumentUserStatus, DocumentUserStatus.Outdated | DocumentUserStatus.OutdatedApproved)
                    }
                }
            };
        }
    }
}
