using Demands.Core.Model.Search;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    public static class TokenGroupExtensions
    {
        /// <summary>
        /// Moves the group's tokens with the given value ids to the front, in the order they had;
        /// the other tokens follow in their order. Ids the group lacks are ignored.
        /// </summary>
        public static void BoostTokens(this TokenGroup self, params long[] tokenIds)
        {
            var ids = tokenIds.ToHashSet();
            var boosted = self.Tokens.Where(x => ids.Contains(x.Id)).ToList();
            if (boosted.Count == 0)
            {
                return;
            }

            self.Tokens.RemoveAll(x => ids.Contains(x.Id));
            self.Tokens.InsertRange(0, boosted);
        }
    }
}
