/*
 * Turns a document's discussion messages into two search tokens, each keyed by message id.
 * Discussion messages carries the ids of the people or units the message reaches, and read
 * discussion messages carries the employees who have read it. Build reads the whole
 * DocumentDetails and hands each message to one of two value builders through the iterator of
 * token definitions.
 */
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Services.Search;
using Cyriren.SearchEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Infrastructure.Search.Documents.Components
{
    public class DiscussionComponentDefinition : DocumentDetailsComponentDefinition
    {
        public override void Build(IComponentDefinitionBuilder<DocumentDetails, DocumentDetails> builder)
        {
            // Get(x => x) makes the component's input the DocumentDetails itself, so the token
            // lambdas below can reach x.Discussion directly.
            builder.Get(x => x).Tokens(BuildTokenDefinitions).Build(this);
        }

        /// <summary>
        /// An iterator, so the two token definitions are created only as the builder enumerates
        /// them, in the order given.
        /// </summary>
        private IEnumerable<ITokenDefinitionBuilder<DocumentDetails>> BuildTokenDefinitions(ITokenDefinitionsBuilder<DocumentDetails> builder)
        {
            yield return builder.Token(TokenDefinitions.DiscussionMessages).ValuesWithHolders(x => x.Discussion.Select(GetDiscussionMessageValue));
            yield return builder.Token(TokenDefinitions.ReadDiscussionMessages).ValuesWithHolders(x => x.Discussion.Select(GetReadDiscussionMessageValue));
        }

        /// <summary>
        /// If any receiver has type Document, the holders become HoldersList.Any and no id list is
        /// built. Otherwise every receiver's GetReceiverId() must have a value here, because .Value
        /// is read for each one.
        /// </summary>
        private ValueWithHolders<Guid> GetDiscussionMessageValue(DiscussionMessageInfo message)
        {
            return new ValueWithHolders<Guid>
            {
                Value = message.Id,
                Holders = message.Receivers.Any(x => x.Type == DiscussionMessageReceiverType.Document)
                    ? HoldersList.Any
                    : message.Receivers.Select(x => x.GetReceiverId().Value).ToArray()
            };
        }

        /// <summary>
        /// Holders are the message's reader employees joined with the sender profile's real
        /// employee, so the sender is counted as a reader of their own message.
        /// </summary>
        private ValueWithHolders<Guid> GetReadDiscussionMessageValue(DiscussionMessageInfo message)
        {
            return new ValueWithHolders<Guid>
            {
                Value = message.Id,
                Holders = message.ReadersEmployees.Union(message.SenderProfile.RealEmployee).Select(x => x.Id).ToArray()
            };
        }

        public DiscussionComponentDefinition(TokenDefinitionProvider tokenDefinitions)
            : base(tokenDefinitions)
        {

        }
    }
}
