/*
 * Builds a search-engine query from the chips a user has picked. GetQuery drops duplicate tokens,
 * groups them by definition, asks GetDefinitionGroupQuery for one query per group and ANDs the
 * group queries together. GetDefinitionGroupQuery combines the per-token queries made by
 * GetTokenQuery. The Text definition from the shared TokenDefinitionProvider is handled
 * differently from every other definition: it is matched as a term against people and org units
 * rather than by token id.
 */
using Demands;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using OrgStructure.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

public partial class OrgStructureSearchViewService
{
    public class TokensToQueryConverter
    {
        /// <summary>
        /// Supplies the Text definition name that both private methods compare against to pick the
        /// text-matching path.
        /// </summary>
        private readonly TokenDefinitionProvider _tokenDefinitions;

        /// <summary>
        /// With no tokens left after Distinct, the query matches any document. Example: Phone 1,
        /// Phone 2, not Phone 3 and text "abc" give (Phone 1 or Phone 2) and not Phone 3 and the
        /// text match, the groups joined by the Aggregate below.
        /// </summary>
        public global::Cyriren.SearchEngine.Query GetQuery(IEnumerable<IToken> tokens)
        {
            List<IToken> list = tokens.Distinct().ToList();
            if (list.IsEmpty())
            {
                return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument x) => x.Any);
            }
            return (from x in list.GroupBy((IToken x) => x.Definition)
                select GetDefinitionGroupQuery(x.Key, x) into x
                select x).Aggregate((global::Cyriren.SearchEngine.Query q1, global::Cyriren.SearchEngine.Query q2) => (q1 & q2));
        }

        private global::Cyriren.SearchEngine.Query GetDefinitionGroupQuery(string definition, IEnumerable<IToken> tokens)
        {
            // OrderBy is stable and sorts false before true, so every positive chip comes before
            // the negatives and the first chip seeds the query. If a group holds only negatives,
            // the first negative is used as it is and the rest are ANDed onto it.
            using (IEnumerator<IToken> enumerator = tokens.OrderBy((IToken t) => t.IsNegative).GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument x) => x.Any);
                }
                IToken current = enumerator.Current;
                global::Cyriren.SearchEngine.Query query = GetTokenQuery(current);
                while (enumerator.MoveNext())
                {
                    IToken current2 = enumerator.Current;
                    global::Cyriren.SearchEngine.Query query2 = GetTokenQuery(current2);
                    // Within one definition, positive chips are ORed, such as two phones matching
                    // either. Positive chips come first; each negative chip is then ANDed, so
                    // "A, not B" becomes "A and not B". Text chips are always ANDed,
                    // so every term must match.
                    query = ((current2.IsNegative || definition == _tokenDefinitions.Text) ? (query & query2) : (query | query2));
                }
                return query;
            }
        }

        /// <summary>
        /// A positive text chip matches a document whose person or org unit meets the term, and the
        /// negative form excludes both. Any other chip tests the document field named by its
        /// definition for the token's id.
        /// </summary>
        private global::Cyriren.SearchEngine.Query GetTokenQuery(IToken token)
        {
            string definition = token.Definition;
            if (definition == _tokenDefinitions.Text)
            {
                if (!token.IsNegative)
                {
                    return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument doc) => doc.PersonMeetsTerm(token.Text) | doc.OrgUnitMeetsTerm(token.Text));
                }
                return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument doc) => !(doc.PersonMeetsTerm(token.Text) | doc.OrgUnitMeetsTerm(token.Text)));
            }
            if (!token.IsNegative)
            {
                return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument doc) => doc[definition].HasTokenWithId(token.Id));
            }
            return global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument doc) => !doc[definition].HasTokenWithId(token.Id));
        }

        public TokensToQueryConverter(TokenDefinitionProvider tokenDefinitions)
        {
            _tokenDefinitions = tokenDefinitions;
        }
    }
}
