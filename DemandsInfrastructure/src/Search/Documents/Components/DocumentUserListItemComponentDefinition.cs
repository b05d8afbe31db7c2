/*
 * Registers search tokens on a document that record, for each token value, which member Ids hold
 * that value. Build selects the Document from DocumentDetails and passes it to
 * BuildTokenDefinitions, which yields one token for local state and one each for acquaintance,
 * preapprovement, implementation and coordination progress. Each progress method walks the
 * relevant slots, works out a progress value for every member and groups member Ids into one
 * holder set per value. Acquaintance progress comes from DocumentMiscService instead. The state
 * holder methods return Empty when the document's state or correction flag does not qualify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Search;
using Cyriren.SearchEngine;
using Solo.Toolbox;
using Solo.Toolbox.Extensions;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// Token definitions go to the base class; the misc service is kept only for the acquaintance
/// progress token.
/// </summary>
public class DocumentUserListItemComponentDefinition : DocumentComponentDefinition {
    private readonly DocumentMiscService _documentMiscService;

    public DocumentUserListItemComponentDefinition(
        TokenDefinitionProvider tokenDefinitions,
        DocumentMiscService documentMiscService) : base(tokenDefinitions) {
        _documentMiscService = documentMiscService;
    }

    /// <summary>
    /// Every token selector below receives the Document taken from DocumentDetails, not the details
    /// object itself.
    /// </summary>
    public override void Build(IComponentDefinitionBuilder<DocumentDetails, Document> builder) {
        builder
            .Get(x => x.Document)
            .Tokens(BuildTokenDefinitions)
            .Build(this);
    }        
    
    /// <summary>
    /// An iterator that yields five token builders in a fixed order; none of its code runs until
    /// the caller enumerates it.
    /// </summary>
    private IEnumerable<ITokenDefinitionBuilder<Document>> BuildTokenDefinitions(ITokenDefinitionsBuilder<Document> builder) {
        // All four state values are always listed, each with its own holder list, and that list
        // may be Empty when the document does not qualify for the state.
        yield return builder
            .Token(TokenDefinitions.DocumentLocalState)
            .ValuesWithHolders(x => new[] {
                new ValueWithHolders<DocumentState>() {
                    Value = DocumentState.Editing,
                    Holders = GetDocumentStateEditingHolders(x)
                },
                new ValueWithHolders<DocumentState>() {
                    Value = DocumentState.LocallyApproved,
                    Holders = GetDocumentStateApprovedHolders(x)
                },
                new ValueWithHolders<DocumentState>() {
                    Value = DocumentState.Implemented,
                    Holders = GetDocumentStateImplementedHolders(x)
                },
                new ValueWithHolders<DocumentState>() {
                    Value = DocumentState.RefusedToImplement,
                    Holders = GetDocumentStateRefusedToImplementHolders(x)
                }
            });
        
        yield return builder
            .Token(TokenDefinitions.AcquaintanceProgress)
            .ValuesWithHolders(GetAcquaintanceProgress);
        
        yield return builder
            .Token(TokenDefinitions.PreapprovementProgress)
            .ValuesWithHolders(GetPreapprovementProgress);
        
        yield return builder
            .Token(TokenDefinitions.ImplementationProgress)
            .ValuesWithHolders(GetImplementationProgress);
        
        yield return builder
            .Token(TokenDefinitions.CoordinationProgress)
            .ValuesWithHolders(GetCoordinationProgress);
    }
    
    private ValueWithHolders<EmpowermentProgress>[] GetCoordinationProgress(Document document) {
        var progressMap = new Dictionary<EmpowermentProgress, HashSet<Guid>>();
        // A signed slot counts as Passed for all its members, and an unsigned one as None. A
        // member of one signed and one unsigned slot therefore ends up in both sets.
        foreach (var slot in document.Empowerment) {
            // Distinct visits each member once per slot, and the HashSet absorbs repeats of the
            // same Id across slots.
            slot.GetMembers().Distinct()
                .ForEach(x => {
                    var progress = slot.IsSigned() ? EmpowermentProgress.Passed : EmpowermentProgress.None;
                    progressMap.GetOrAdd(progress, k => new HashSet<Guid>()).Add(x.Id);
                });
        }
        
        return progressMap.Select(x => new ValueWithHolders<EmpowermentProgress> {
            Value = x.Key, Holders = x.Value
        }).ToArray();
    }
    
    private ValueWithHolders<ImplementationProgress>[] GetImplementationProgress(Document document) {
        var progressMap = new Dictionary<ImplementationProgress, HashSet<Guid>>();
        foreach (var implementationSlot in document.Implementation) {
            implementationSlot.GetMembers().Distinct()
                .ForEach(x => {
                    var progress = implementationSlot.GetImplementationProgress(x);
                    // Members with no implementation progress are left out of every set rather
                    // than filed under a default value.
                    if (progress == null) {
                        return;
                    }
                    progressMap.GetOrAdd(progress.Value, k => new HashSet<Guid>()).Add(x.Id);
                });
        }
        
        return progressMap.Select(x => new ValueWithHolders<ImplementationProgress> {
            Value = x.Key, Holders = x.Value
        }).ToArray();
    }
        
        
    private ValueWithHolders<PreapprovementProgress>[] GetPreapprovementProgress(Document document) {
        var progressMap = new Dictionary<PreapprovementProgress, HashSet<Guid>>();
        // Only approvement slots with at least one preapprovement are scanned. Their members are
        // joined with each preapprovement's Owner, so an owner who is not a slot member still gets
        // an entry.
        foreach (var approvementSlot in document.Approvement.Where(x => x.Preapprovement.Any())) {
            approvementSlot.GetMembers().Union(approvementSlot.Preapprovement.Select(x => x.Owner!)).Distinct()
                .ForEach(x => {
                    var progress = approvementSlot.GetPreapprovementProgress(x);
                    if (progress == null) {
                        return;
                    }
                    progressMap.GetOrAdd(progress.Value, k => new HashSet<Guid>()).Add(x.Id);
                });
        }
        
        return progressMap.Select(x => new ValueWithHolders<PreapprovementProgress> {
            Value = x.Key, Holders = x.Value
        }).ToArray();
    }

    /// <summary>
    /// Null holder lists from the service are replaced with HoldersList.Any rather than passed on
    /// as null.
    /// </summary>
    private ValueWithHolders<AcquaintanceProgress>[] GetAcquaintanceProgress(Document document)
        => _documentMiscService
            .GetAcquaintanceProgress(document)
            .Select(x => new ValueWithHolders<AcquaintanceProgress> {
                Value = x.Key,
                Holders = x.Value ?? HoldersList.Any
            })
            .ToArray();

    /// <summary>
    /// Holders are the appointment Ids of the editor profiles, and only when the document is
    /// corrected; otherwise the list is Empty.
    /// </summary>
    private HoldersList GetDocumentStateEditingHolders(Document document) 
        => document.IsCorrected()
            ? document.GetEditorProfiles().Select(x => x.Appointment!.Id).ToHashSet()
            : HoldersList.Empty;
    
    private HoldersList GetDocumentStateApprovedHolders(Document document) {
        // Only an Approved document has holders: the members of every approvement slot whose own
        // state is Approved. The Ids are not de-duplicated, so a member of two approved slots
        // appears twice.
        if (document.State == DocumentState.Approved) {
            return document.Approvement
                .Where(x => x.ApprovementState == ApprovementState.Approved)
                .SelectMany(x => x.GetMembers())
                .Select(x => x.Id)
                .ToArray();
        }
        
        return HoldersList.Empty;
    }
    
    private HoldersList GetDocumentStateImplementedHolders(Document document) {
        // This applies when the state is None or Approved. Holders are the owners of implemented
        // slots plus the signers of appointment-assigned delegations that are themselves
        // implemented. Union drops entries that compare equal before the Ids are taken.
        if (document.State.In(DocumentState.None, DocumentState.Approved)) {
            return document.Implementation
                .Where(x => x.ImplementationState == ImplementationState.Implemented)
                .Select(x => x.Owner!)
                .Union(
                    document.Implementation
                        .SelectMany(x => x.Delegations)
                        .Where(x => x.IsAssignedToAppointment())
                        .Where(x => x.ImplementationState == ImplementationState.Implemented)
                        .Select(x => x.Signer!)
                ).Select(x => x.Id).ToArray();
        }
        
        return HoldersList.Empty;
    }
    
    private HoldersList GetDocumentStateRefusedToImplementHolders(Document document) {
        // This follows the implemented case but uses RefusedToImplement in both the slot filter
        // and the delegation filter.
        if (document.State.In(DocumentState.None, DocumentState.Approved)) {
            return document.Implementation
                .Where(x => x.ImplementationState == ImplementationState.RefusedToImplement)
                .Select(x => x.Owner!)
                .Union(
                    document.Implementation
                        .SelectMany(x => x.Delegations)
                        .Where(x => x.IsAssignedToAppointment())
                        .Where(x => x.ImplementationState == ImplementationState.RefusedToImplement)
                        .Select(x => x.Signer!)
                ).Select(x => x.Id).ToArray();
        }
        
        return HoldersList.Empty;
    }
}
