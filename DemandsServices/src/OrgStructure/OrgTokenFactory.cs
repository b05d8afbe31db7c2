/*
 * Builds OrgToken search tokens for organization queries. Every overload turns the value into an
 * id with SearchEngine.GenerateValueId. It then passes that id, the token definition, the negation
 * flag and the display text to the OrgToken constructor in that order. The overloads differ only
 * in the value type they accept: nullable and non-nullable enums, string, nullable bool, nullable
 * Guid and nullable DateTime. The chosen overload decides which GenerateValueId overload runs.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using Cyriren.SearchEngine;

namespace Demands.Services.OrgStructure;

public class OrgTokenFactory : IOrgTokenFactory
{
    /// <summary>
    /// The nullable enum is passed on as is, so a null value reaches GenerateValueId as null. What
    /// id that yields is up to the search engine.
    /// </summary>
    public OrgToken Create<T>(
        TokenDefinition definition,
        T? value,
        bool isNegative,
        string text) where T : struct, Enum =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);
    
    /// <summary>
    /// Here the enum keeps its non-nullable type, so GenerateValueId is called with T rather than
    /// T?. Passing a plain enum value selects this overload.
    /// </summary>
    public OrgToken Create<T>(
        TokenDefinition definition,
        T value,
        bool isNegative,
        string text) where T : struct, Enum =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);

    public OrgToken Create(
        TokenDefinition definition,
        string value,
        bool isNegative,
        string text) =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);

    /// <summary>
    /// Nullable bool, Guid and DateTime values go to GenerateValueId as nullables, so a missing
    /// value still yields a token.
    /// </summary>
    public OrgToken Create(
        TokenDefinition definition,
        bool? value,
        bool isNegative,
        string text) =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);

    public OrgToken Create(
        TokenDefinition definition,
        Guid? value,
        bool isNegative,
        string text) =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);

    public OrgToken Create(
        TokenDefinition definition,
        DateTime? value,
        bool isNegative,
        string text) =>
        new(SearchEngine.GenerateValueId(value),
            definition,
            isNegative,
            text);
}
