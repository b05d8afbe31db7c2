/*
 * Indexes the PurchasingId of any IHavePurchasingId as a string token, sorted by that string in
 * ascending order.
 */
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

public class PurchasingManagementComponentDefinition(
    TokenDefinitionProvider tokenDefinitions)
    : DocumentComponentDefinition<IHavePurchasingId>(tokenDefinitions) {
    protected override IEnumerable<ITokenDefinitionBuilder<IHavePurchasingId>> BuildTokenDefinitions(
        ITokenDefinitionsBuilder<IHavePurchasingId> builder) {
        // The identity selector passes the PurchasingId through unchanged, and results are ordered
        // by its string value.
        yield return builder
            .Token(TokenDefinitions.PurchasingId)
            .Value(x => x.PurchasingId)
            .String(x => x, true)
            .SortByStringValue(SortDirection.Ascending);
    }
}
