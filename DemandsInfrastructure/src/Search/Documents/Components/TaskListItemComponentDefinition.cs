/*
 * Builds search-index tokens that describe task-list items for one document's details. Each of the
 * eleven task-list token kinds is declared twice: once for every implementation delegation under
 * control and once for every implementation slot under control, with each value keyed by the
 * item's Id and carrying its holders. Build hands the lazy BuildTokenDefinitions iterator to the
 * builder, and every token pulls its rows through one of four private enumerators. Each enumerator
 * queries the injected DocumentMiscService and wraps each (item, holders) pair. That service is
 * the only state the class keeps.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using Cyriren.SearchEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Infrastructure.Search.Documents.Components
{
    public class TaskListItemComponentDefinition : DocumentDetailsComponentDefinition
    {
        /// <summary>
        /// Set once in the constructor and used by every enumerator and deadline calculation, so it
        /// must be non-null before Build runs.
        /// </summary>
        private DocumentMiscService miscService;
        public TaskListItemComponentDefinition(TokenDefinitionProvider tokenDefinitions,
            DocumentMiscService documentMiscService) : base(tokenDefinitions)
        {
            miscService = documentMiscService;
        }

        /// <summary>
        /// Uses the details object itself as the source value and attaches the token set built
        /// below.
        /// </summary>
        public override void Build(IComponentDefinitionBuilder<DocumentDetails, DocumentDetails> builder)
        {
            builder.Get((DocumentDetails x) => x)
                .Tokens(BuildTokenDefinitions)
                .Build(this);
        }

        /// <summary>
        /// A deferred iterator: no service call happens until the builder enumerates a token's
        /// values, and each token re-runs its own enumerator for every document.
        /// </summary>
        private IEnumerable<ITokenDefinitionBuilder<DocumentDetails>> BuildTokenDefinitions(ITokenDefinitionsBuilder<DocumentDetails> builder)
        {
            // Titles are cut to 299 characters. A delegation with no Task yields a null title
            // rather than failing.
            yield return builder.Token(TokenDefinitions.TaskListItemTitle)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .String(x => x.Task?.Title?.Truncate(299));
            yield return builder.Token(TokenDefinitions.TaskListItemNumber)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .String(x => x.Task?.Number);
            yield return builder.Token(TokenDefinitions.TaskListItemPendingTime)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .DateTime(x => x.Slot.CreateTime);
            yield return builder.Token(TokenDefinitions.TaskListItemStartTime)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .DateTime(x => x.Slot.StartDate);
            yield return builder.Token(TokenDefinitions.TaskListItemPredeadline)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .DateTime(GetPredeadline);
            // The method group binds to the service's delegation overload here and to the slot
            // overload in the slot block, so the deadline is the one held under control.
            yield return builder.Token(TokenDefinitions.TaskListItemDeadline)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .DateTime(miscService.GetUnderControlDeadline);
            yield return builder.Token(TokenDefinitions.TaskListItemImplementationState)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .Number(x => (long)x.ImplementationState);
            // The nullable cast keeps the value null when the slot has no verification slot,
            // instead of indexing a default state of zero.
            yield return builder.Token(TokenDefinitions.TaskListItemVerificationState)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .Number(x => (long?) x.Slot.GetVerificationSlot()?.VerificationState);
            // For delegations the responsible party is the signer. The slot block uses the slot
            // owner instead.
            yield return builder.Token(TokenDefinitions.TaskListItemResponsible)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .String(x => x.Signer.Id.ToString());
            // Falls back to the item's own Id when there is no Task, so every row still carries a
            // root identifier.
            yield return builder.Token(TokenDefinitions.TaskListItemRootId)
                .ValuesWithHolders(GetDelegations)
                .Guid(x => x.Id)
                .String(x => (x.Task?.Id ?? x.Id).ToString());
            // Only completed delegations get a completion time, so in-progress ones carry no value
            // for this token.
            yield return builder.Token(TokenDefinitions.TaskListItemImplementedTime)
                .ValuesWithHolders(GetCompletedDelegations)
                .Guid(x => x.Id)
                .DateTime(x => x.Slot.Signature?.Time);
            
            
            // Mirrors the delegation block token for token, but reads each value straight from the
            // slot.
            yield return builder.Token(TokenDefinitions.TaskListItemTitle)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .String(x => x.Task?.Title?.Truncate(299));
            yield return builder.Token(TokenDefinitions.TaskListItemNumber)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .String(x => x.Task?.Number);
            yield return builder.Token(TokenDefinitions.TaskListItemPendingTime)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .DateTime(x => x.CreateTime);
            yield return builder.Token(TokenDefinitions.TaskListItemStartTime)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .DateTime(x => x.StartDate);
            yield return builder.Token(TokenDefinitions.TaskListItemPredeadline)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .DateTime(GetPredeadline);
            yield return builder.Token(TokenDefinitions.TaskListItemDeadline)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .DateTime(miscService.GetUnderControlDeadline);
            yield return builder.Token(TokenDefinitions.TaskListItemImplementationState)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .Number(x => (long) x.ImplementationState);
            yield return builder.Token(TokenDefinitions.TaskListItemVerificationState)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .Number(x => (long?) x.GetVerificationSlot()?.VerificationState);
            yield return builder.Token(TokenDefinitions.TaskListItemResponsible)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .String(x => x.Owner.Id.ToString());
            yield return builder.Token(TokenDefinitions.TaskListItemRootId)
                .ValuesWithHolders(GetSlots)
                .Guid(x => x.Id)
                .String(x => (x.Task?.Id ?? x.Id).ToString());
            yield return builder.Token(TokenDefinitions.TaskListItemImplementedTime)
                .ValuesWithHolders(GetCompletedSlots)
                .Guid(x => x.Id)
                .DateTime(x => x.Signature?.Time);
        }

        /// <summary>
        /// Union concatenates the in-progress and completed results and drops any pair that equals
        /// one already yielded. Each remaining pair becomes one indexed value whose holders come
        /// from the pair's second element.
        /// </summary>
        private IEnumerable<ValueWithHolders<ImplementationDelegation>> GetDelegations(DocumentDetails details)
        {
            return miscService.GetInProgressImplementationDelegationsUnderControl(details.Document)
                .Union(miscService.GetCompletedImplementationDelegationsUnderControl(details.Document))
                .Select(x => new ValueWithHolders<ImplementationDelegation>
                {
                    Value = x.Item1,
                    Holders = new HoldersList(x.Item2)
                });
        }
        
        /// <summary>
        /// Same pattern as GetDelegations, applied to slots; both service queries run against
        /// details.Document.
        /// </summary>
        private IEnumerable<ValueWithHolders<ImplementationSlot>> GetSlots(DocumentDetails details)
        {
            return miscService.GetInProgressImplementationSlotsUnderControl(details.Document)
                .Union(miscService.GetCompletedImplementationSlotsUnderControl(details.Document))
                .Select(x => new ValueWithHolders<ImplementationSlot>
                {
                    Value = x.Item1,
                    Holders = new HoldersList(x.Item2)
                });
        }
        
        /// <summary>
        /// Feeds only the implemented-time token, so in-progress slots never receive a completion
        /// time.
        /// </summary>
        private IEnumerable<ValueWithHolders<ImplementationSlot>> GetCompletedSlots(DocumentDetails details)
        {
            return miscService.GetCompletedImplementationSlotsUnderControl(details.Document)
                .Select(x => new ValueWithHolders<ImplementationSlot>
                {
                    Value = x.Item1,
                    Holders = new HoldersList(x.Item2)
                });
        }

        /// <summary>
        /// Completed-only counterpart of GetDelegations, used for the implemented-time token.
        /// </summary>
        private IEnumerable<ValueWithHolders<ImplementationDelegation>> GetCompletedDelegations(DocumentDetails details)
        {
            return miscService.GetCompletedImplementationDelegationsUnderControl(details.Document)
                .Select(x => new ValueWithHolders<ImplementationDelegation>
                {
                    Value = x.Item1,
                    Holders = new HoldersList(x.Item2)
                });
        }
        
        /// <summary>
        /// Returns null when the service finds no under-control deadline. Otherwise the document
        /// that owns the delegation's slot derives the predeadline from that deadline.
        /// </summary>
        private DateTime? GetPredeadline(ImplementationDelegation delegation)
        {
            var deadline = miscService.GetUnderControlDeadline(delegation);
            if (deadline.HasValue)
                return delegation.Slot.Document.CalculatePredeadline(deadline.Value);
            return null;
        }

        /// <summary>
        /// Slot version of the rule above, except that the slot's own document performs the
        /// calculation.
        /// </summary>
        private DateTime? GetPredeadline(ImplementationSlot slot)
        {
            var deadline = miscService.GetUnderControlDeadline(slot);
            if (deadline.HasValue)
                return slot.Document.CalculatePredeadline(deadline.Value);
            return null;
        }
    }
}
