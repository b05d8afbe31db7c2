/*
 * Replaces the search query for three document user status values: unread discussion, expired and
 * will expire soon. Any other status token goes to the base customizer. Each status value id is
 * computed once, through the same GenerateValueId used for indexed values, and is matched against
 * token.Id. Each branch returns one query for a positive token and another for a negative one.
 */
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Demands.Core.Data.Interfaces;
using System.Collections.Generic;
using Demands.Common;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class DocumentUserStatusCustomizer : TokenDefinitionCustomizer
    {
        /// <summary>
        /// Static, so each id is generated once per process and then compared by value in
        /// GetTokenQuery.
        /// </summary>
        private static readonly long UnreadDiscussionId = SearchEngine.GenerateValueId(DocumentUserStatus.UnreadDiscussion);
        private static readonly long InWorkId = SearchEngine.GenerateValueId(DocumentUserStatus.InWork);
        private static readonly long InWorkDelegatedId = SearchEngine.GenerateValueId(DocumentUserStatus.InWorkDelegated);
        private static readonly long ExpiredId = SearchEngine.GenerateValueId(DocumentUserStatus.Expired);
        private static readonly long WillExpiredSoonId = SearchEngine.GenerateValueId(DocumentUserStatus.WillExpiredSoon);

        /// <summary>
        /// Ties this customizer to the user status field. The queries below also read the
        /// DiscussionIsRead, Deadline and Predeadline fields.
        /// </summary>
        public override TokenDefinition Definition => TokenDefinitions.DocumentUserStatus;

        public override bool UseAndTokenQueryBehaviour => true;

        public override Query GetTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            // The checks are separate, so their order matters only if two ids were equal.
            if (token.Id == UnreadDiscussionId)
                return GetUnreadDiscussionQuery(token);

            if (token.Id == ExpiredId)
                return GetExpiredQuery(token);

            if (token.Id == WillExpiredSoonId)
                return GetWillExpiredSoonQuery(token);

            return base.GetTokenQuery(token, allTokens);
        }

        private Query GetUnreadDiscussionQuery(IToken token)
        {
            // Positive: the status field must equal the literal value 11L and the document must
            // have no DiscussionIsRead value at all. Negative: the status check stays the same and
            // at least one DiscussionIsRead value is required.
            if (!token.IsNegative)
                return Query.Build(doc => doc[TokenDefinitions.DocumentUserStatus].ValueEquals(11L) & !doc[TokenDefinitions.DiscussionIsRead].Any());

            return Query.Build(doc => doc[TokenDefinitions.DocumentUserStatus].ValueEquals(11L) & doc[TokenDefinitions.DiscussionIsRead].Any());
        }

        private Query GetExpiredQuery(IToken token)
        {
            // Positive: a deadline on or before today, since the range has no lower bound and
            // includes its end. Negative: a deadline strictly after today. Both forms also require
            // the in work or in work delegated status token, so a document in neither status
            // matches neither form.
            if (!token.IsNegative)
                return Query.Build(x => x[TokenDefinitions.Deadline].ValueInRange(null, SystemTime.Today, RangeLimitsInclusion.End) & (x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkId) | x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkDelegatedId)));

            return Query.Build(x => x[TokenDefinitions.Deadline].ValueInRange(SystemTime.Today, null, RangeLimitsInclusion.None) & (x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkId) | x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkDelegatedId)));
        }

        private Query GetWillExpiredSoonQuery(IToken token)
        {
            // Same shape as the expired query, but it tests Predeadline. With today as day 5, a
            // predeadline on day 5 matches the positive form, and day 6 matches only the negative
            // form.
            if (!token.IsNegative)
                return Query.Build(x => x[TokenDefinitions.Predeadline].ValueInRange(null, SystemTime.Today, RangeLimitsInclusion.End) & (x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkId) | x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkDelegatedId)));

            return Query.Build(x => x[TokenDefinitions.Predeadline].ValueInRange(SystemTime.Today, null, RangeLimitsInclusion.None) & (x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkId) | x[TokenDefinitions.DocumentUserStatus].HasTokenWithId(InWorkDelegatedId)));
        }

        public DocumentUserStatusCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens)
            : base(tokenDefinitions, tokens)
        {

        }
    }
}
