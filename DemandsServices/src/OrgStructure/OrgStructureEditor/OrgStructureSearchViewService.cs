/*
 * Serves the org-structure editor's search box in two steps. SearchTokens turns a typed term into
 * suggested chips: up to five indexed values for each of six token names, skipping chips already
 * selected, plus a free-text chip. Search takes the chosen chips and has TokensToQueryConverter
 * build the filter. It then pages the matching documents and maps each one to a tree item for an
 * org unit or a person. Both methods read the search index of the organization returned by Org.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Model.Search;
using Demands.Services.LanguageUtils;
using Demands.Services.OrgStructure;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;
using Demands.Services.Search;
using Demands;
using OrgStructure;
using OrgStructure.Model;
using OrgStructure.Search;
using Cyriren.SearchEngine;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

public partial class OrgStructureSearchViewService : IOrgStructureSearchViewService
{
    private readonly TokensToQueryConverter _tokensToQueryConverter;

    public Organization Org => OrgStructureOrganization.Get();

    private TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

    private IRomanizer Romanizer => Service<IRomanizer>.GetInstance();

    /// <summary>
    /// TokenDefinitions is resolved once here and handed to the converter, which keeps it for its
    /// whole lifetime.
    /// </summary>
    public OrgStructureSearchViewService()
    {
        _tokensToQueryConverter = new TokensToQueryConverter(TokenDefinitions);
    }

    public async System.Threading.Tasks.Task<List<TokenGroupViewDTO>> SearchTokens(TokenSearchOptionsViewDTO searchOptions)
    {
        ISearchContext searchContext = Org.GetSearchView().Index.GetSearchContext();
        SearchTokensRequest request = new SearchTokensRequest
        {
            Pattern = searchOptions.Term,
            CountPerTokenName = 5,
            TokensNames = new string[]
            {
                OrgStructureSearchTokens.OrgUnit.DisplayName,
                OrgStructureSearchTokens.OrgUnit.Number,
                OrgStructureSearchTokens.Person.Name,
                OrgStructureSearchTokens.Person.Phone,
                OrgStructureSearchTokens.Person.Location,
                OrgStructureSearchTokens.Person.PostName
            }
        };
        IReadOnlyList<TokensEntriesList> list = await searchContext.SearchTokens(request, default(CancellationToken));
        // CreateTokenGroups drops groups left empty after exclusion, but the text group is always
        // added, so the result holds at least one group.
        return CreateTokenGroups(list, searchOptions.SelectedTokens, 5).Union(CreateTextTokenGroup(searchOptions.Term)).Select((TokenGroup x) => new TokenGroupViewDTO
        {
            Definition = x.Definition.ToViewDTO(),
            Tokens = x.Tokens.Select((Token t) => t.ToViewDTO()).ToList()
        })
            .ToList();
    }

    /// <summary>
    /// Exclusion is by token id alone and applies across every group, whatever definition the
    /// selected token had.
    /// </summary>
    private List<TokenGroup> CreateTokenGroups(IEnumerable<TokensEntriesList> list, IEnumerable<IToken> tokensToExclude, int countPerGroup, int minCountPerGroup = 1)
    {
        HashSet<long> tokensIds = tokensToExclude.Select((IToken x) => x.Id).ToHashSet();
        return list.Select((TokensEntriesList x) => CreateTokenGroup(x, countPerGroup, tokensIds)).Where((TokenGroup x) => x.Tokens.Count >= minCountPerGroup)
            .ToList();
    }

    private TokenGroup CreateTokenGroup(TokensEntriesList list, int count, ISet<long> exceptIds)
    {
        TokenDefinition definition = new TokenDefinition(list.TokenDefinition.Name, list.TokenDefinition.DisplayName);
        // Filtering happens before Take, but the engine was asked for only five entries per name,
        // so already selected chips lower the count. For example, five names with two already
        // selected offer three.
        IEnumerable<Token> tokens = from t in list.Where((ITokenEntry x) => !exceptIds.Contains(x.ValueId)).Take(count)
            select new Token(t.ValueId, definition, isNegative: false, t.StringValue);
        return new TokenGroup(definition, tokens);
    }

    /// <summary>
    /// The raw term always gets a chip whose id is generated from the text. For a term longer than
    /// three characters whose romanized form differs, a second chip with that form is put first.
    /// </summary>
    private TokenGroup CreateTextTokenGroup(string text)
    {
        List<Token> list = new List<Token>
        {
            new Token(SearchEngine.GenerateValueId(text), TokenDefinitions.Text, isNegative: false, text)
        };
        if (text.Length > 3)
        {
            string text2 = Romanizer.Romanize(text);
            if (text != text2)
            {
                list.Insert(0, new Token(SearchEngine.GenerateValueId(text2), TokenDefinitions.Text, isNegative: false, text2));
            }
        }
        return new TokenGroup(TokenDefinitions.Text, list);
    }

    public async System.Threading.Tasks.Task<List<TreeItemViewDTO>> Search(OrgStructureSearchOptionsViewDTO searchOptions)
    {
        ISearchContext searchContext = Org.GetSearchView().Index.GetSearchContext();
        // Org groups and appointments are never returned, and an empty chip list matches every
        // remaining document. Skip defaults to 0 and Count to 20.
        SearchDocumentsRequest request = new SearchDocumentsRequest
        {
            SearchQuery = global::Cyriren.SearchEngine.Query.Build((global::Cyriren.SearchEngine.Query.QueryableDocument x) => !x.IsOrgGroup() & !x.IsAppointment() & _tokensToQueryConverter.GetQuery(searchOptions.Tokens)),
            StartIndex = searchOptions.Skip ?? 0,
            Count = (searchOptions.Count ?? 20),
            TokensToReturn = new string[1] { "OrgStructureItem" }
        };
        IReadOnlyList<IDocumentEntry> list = await searchContext.SearchDocuments(request, default(CancellationToken));
        // The returned OrgStructureItem token tells which collection holds the document id. People
        // are shown with direct subordination, and any other kind throws
        // ArgumentOutOfRangeException.
        return list.Select((IDocumentEntry x) =>
        {
            OrgStructureItem y = x.GetTokenEnumValue<OrgStructureItem>("OrgStructureItem");
            return y switch
            {
                OrgStructureItem.OrgUnit => Org.OrgUnits[x.DocumentId].ToTreeItemDTO(), 
                OrgStructureItem.Person => Org.People[x.DocumentId].ToTreeItemDTO(SubordinationType.Direct), 
                _ => throw new ArgumentOutOfRangeException(y.ToString()), 
            };
        }).ToList();
    }
}
