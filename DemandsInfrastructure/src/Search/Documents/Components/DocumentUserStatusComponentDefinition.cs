/*
 * Defines how a document's per-user status is indexed for search. Build passes each
 * DocumentDetails through unchanged and takes its tokens from BuildTokenDefinitions. That method
 * emits two tokens. The first pairs every DocumentUserStatus value with the holders it applies to.
 * The second is a single true DiscussionIsRead flag held only by employees who have read their
 * discussion messages. Holder lists come from three places: the document's own list helpers, its
 * per-holder local contexts, and DocumentMiscService. No state is kept between calls beyond that
 * injected service.
 */
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Discussion;
using Demands.Services.Triggers;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components
{
    public partial class DocumentUserStatusComponentDefinition : DocumentDetailsComponentDefinition
    {
        /// <summary>
        /// Supplies signed holders and the controlled implementation delegations and slots; it is
        /// set once in the constructor.
        /// </summary>
        private readonly DocumentMiscService _documentMiscService;

        /// <summary>
        /// The identity projection means the token lambdas below receive the same DocumentDetails
        /// instance that is being indexed.
        /// </summary>
        public override void Build(
            IComponentDefinitionBuilder<DocumentDetails, DocumentDetails> builder)
        {
            builder.Get(x => x)
                .Tokens(BuildTokenDefinitions)
                .Build(this);
        }

        /// <summary>
        /// Iterator yielding the two token definitions in order: the status enum token first, then
        /// the DiscussionIsRead boolean token.
        /// </summary>
        private IEnumerable<ITokenDefinitionBuilder<DocumentDetails>> BuildTokenDefinitions(
            ITokenDefinitionsBuilder<DocumentDetails> builder)
        {
            // Each entry pairs a status with holder ids, the Any list or the Empty list. Arrays,
            // lists and sets of ids are accepted as holders through implicit conversion to
            // HoldersList. The fixed entries are concatenated with GetListStatuses, restricted to
            // known enum values and sorted ascending by numeric enum value.
            yield return builder
                .Token(TokenDefinitions.DocumentUserStatus)
                .ValuesWithHolders(x => new ValueWithHolders<DocumentUserStatus>[]
                {
                    new()
                    {
                        // The holder-list helpers return objects whose Id is taken, so each holder
                        // appears here as its Guid.
                        Value = DocumentUserStatus.AssignedToMe,
                        Holders = x.Document.GetOnSignListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.AssignedToMyDelegated,
                        Holders = x.Document.GetOnSignDelegatedListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WorkedOn,
                        Holders = x.Document.GetInWorkListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WorkedOnMyDelegated,
                        Holders = x.Document.GetInWorkDelegatedListHolders().Select(h => h.Id).ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WorkedOnUnassigned,
                        Holders = x.Document.GetInWorkUnassignedListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.AcquaintanceStarted,
                        Holders = GetAcquaintanceStartedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.AcquaintanceFinished,
                        Holders = GetAcquaintanceFinishedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.PreapprovementStarted,
                        Holders = GetPreapprovementStartedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.PreapprovementFinished,
                        Holders = GetPreapprovementFinishedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.Implemented,
                        Holders = GetImplementedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.DeadlineExpired,
                        Holders = GetDeadlineHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.Discusted,
                        Holders = GetDiscussionHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.ClosedWithNoResult,
                        Holders = HoldersList.Any
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WorkedOnMyControl,
                        Holders = x.Document.GetInControlListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WorkedOnMyDrafts,
                        Holders = x.Document.GetDraftsListHolders().Select(h => h.Id)
                            .ToArray()
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WaitingOnMyEditing,
                        Holders = GetOnEditHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.Sent,
                        Holders = GetSentHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.Signed,
                        Holders = GetSignedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WaitingOnOrganizationApprovement,
                        Holders = x.Document.State == DocumentState.Approved
                            ? HoldersList.Any
                            : HoldersList.Empty
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WaitingOnResolve,
                        Holders = x.Document.State == DocumentState.Registered
                            ? HoldersList.Any
                            : HoldersList.Empty
                    },
                    new()
                    {
                        Value = DocumentUserStatus.WaitingOnAssignment,
                        Holders = HoldersList.Any
                    },
                    new()
                    {
                        Value = DocumentUserStatus.Registered,
                        Holders = HoldersList.Any
                    },
                    new()
                    {
                        Value = DocumentUserStatus.ControlStarted,
                        Holders = GetEmpowermentStartedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.ControlFinished,
                        Holders = GetEmpowermentFinishedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.OnControl,
                        Holders = GetControlStartedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.ApprovementStarted,
                        Holders = GetApprovementStartedHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.InOnAcquaintance,
                        Holders = GetOnAcquaintanceHolders(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.InOnImplementationControl,
                        Holders = GetOnImplementationControl(x)
                    },
                    new()
                    {
                        Value = DocumentUserStatus.InImplementationControlFinished,
                        Holders = GetImplementationControlFinished(x)
                    },
                    new ValueWithHolders<DocumentUserStatus>
                    {
                        Value = DocumentUserStatus.Unregistered,
                        Holders = x.Document.State == DocumentState.Created
                            ? HoldersList.Any
                            : HoldersList.Empty
                    }
                }.Concat(GetListStatuses(x))).Enum().KnownEnumValues().SortByNumberValue(Cyriren.SearchEngine.SortDirection.Ascending);

            // One value only: an employee either holds true or is absent, so 'not read' is
            // expressed by absence rather than by a false value.
            yield return builder
                .Token(TokenDefinitions.DiscussionIsRead)
                .ValueWithHolders(x => new ValueWithHolders<bool>
                {
                    Value = true,
                    Holders = GetDiscussionIsReadHolders(x)
                });
        }

        /// <summary>
        /// Public and delegated entirely to the service, so the signed-holder rule lives outside
        /// this class.
        /// </summary>
        public HoldersList GetSignedHolders(DocumentDetails details)
        {
            return _documentMiscService.GetSignedHolders(details);
        }

        /// <summary>
        /// Starts from the draft-list holders. A corrected document also gets the appointment id of
        /// each editor profile. For example, drafts {D1} plus one editor appointment E1 yields [D1,
        /// E1].
        /// </summary>
        private HoldersList GetOnEditHolders(DocumentDetails details)
        {
            var holders = details.Document.GetDraftsListHolders().Select(h => h.Id).ToList();
            // Without a correction, only draft holders count as waiting on editing.
            if (details.Document.IsCorrected())
            {
                details.Document.GetEditorProfiles().ForEach(x => { holders.Add(x.Appointment.Id); });            
            }

            return holders;
        }

        /// <summary>
        /// The local contexts are keyed by holder id, so filtering on the value's progress and
        /// selecting the key gives the holders directly.
        /// </summary>
        private HoldersList GetAcquaintanceStartedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts().Where(x => x.Value.AcquaintanceProgress == AcquaintanceProgress.Started)
                .Select(x => x.Key)
                .ToArray();
        }

        private HoldersList GetAcquaintanceFinishedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.AcquaintanceProgress == AcquaintanceProgress.Finished)
                .Select(x => x.Key)
                .ToArray();
        }

        /// <summary>
        /// Planned, On and Reviewed all count as started, so a holder whose preapprovement is only
        /// planned is already listed here.
        /// </summary>
        private HoldersList GetPreapprovementStartedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.PreapprovementProgress.In(PreapprovementProgress.Planned, PreapprovementProgress.On, PreapprovementProgress.Reviewed))
                .Select(x => x.Key)
                .ToArray();
        }

        /// <summary>
        /// Passed and Failed both count as finished; the outcome is not distinguished in this
        /// token.
        /// </summary>
        private HoldersList GetPreapprovementFinishedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.PreapprovementProgress.In(PreapprovementProgress.Passed, PreapprovementProgress.Failed))
                .Select(x => x.Key)
                .ToArray();
        }
        
        /// <summary>
        /// Each service call returns pairs whose second item is a holder collection. These are
        /// flattened and unioned across delegations and slots, so a holder present in both appears
        /// once.
        /// </summary>
        private HoldersList GetOnImplementationControl(DocumentDetails details)
        {
            return _documentMiscService.GetInProgressImplementationDelegationsUnderControl(details.Document).SelectMany(x => x.Item2)
                .Union(_documentMiscService.GetInProgressImplementationSlotsUnderControl(details.Document).SelectMany(x => x.Item2))
                .Distinct()
                .ToList();
        }
        
        /// <summary>
        /// Mirrors GetOnImplementationControl but uses the completed delegations and slots under
        /// control.
        /// </summary>
        private HoldersList GetImplementationControlFinished(DocumentDetails details)
        {
            return _documentMiscService.GetCompletedImplementationDelegationsUnderControl(details.Document).SelectMany(x => x.Item2)
                .Union(_documentMiscService.GetCompletedImplementationSlotsUnderControl(details.Document).SelectMany(x => x.Item2))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Depends only on whether a deadline is set, not on any particular user. Any deadline
        /// gives Any, and no deadline gives Empty.
        /// </summary>
        private HoldersList GetDeadlineHolders(DocumentDetails details)
        {
            if (details.Document.Deadline == null)
            {
                return HoldersList.Empty;
			}

			return HoldersList.Any;
        }

        /// <summary>
        /// Collects the holders of every discussion message into one set, which removes repeats. A
        /// message with no discussion yields an empty set.
        /// </summary>
        private HoldersList GetDiscussionHolders(DocumentDetails details)
        {
            var holders = new HashSet<Guid>();
            foreach (var message in details.Discussion)
            {
                var messageHolders = message.GetHolders();
                // A null holder collection on any message ends the loop at once and turns the
                // whole result into Any, whatever earlier messages contributed.
                if (messageHolders == null)
                {
                    return HoldersList.Any;
				}
                holders.AddRange(messageHolders);
            }

            return holders;
        }

        /// <summary>
        /// Candidates are every reader and every sender across all messages. An employee who never
        /// read or sent anything is never a candidate, even if they are a receiver.
        /// </summary>
        private HoldersList GetDiscussionIsReadHolders(DocumentDetails details)
        {
            // Example: message m1 from A to B and C, read by B. The candidates are {B, A}. A is
            // m1's sender and B has read it, so both stay and the result is [A, B]. C is not
            // listed because C was never a candidate.
            var allEmployees = details.Discussion.SelectMany(x => x.ReadersEmployees.Union(x.SenderProfile.RealEmployee)).ToHashSet();
            foreach (var message in details.Discussion)
            {
                // Removals are gathered first and applied after the inner loop, because
                // allEmployees cannot be modified while it is being enumerated.
                var removeEmployees = new List<Employee>();
                foreach (var employee in allEmployees)
                {
                    // A candidate is dropped as soon as any message names them as a receiver that
                    // they did not send and have not read. The survivors have read every message
                    // addressed to them.
                    if (!IsSender(employee, message) && message.IsReceiver(employee) && !IsRead(employee, message))
                    {
                        removeEmployees.Add(employee);
                    }
                }

                allEmployees.RemoveRange(removeEmployees);
            }

            return allEmployees.Select(x => x.Id).ToArray();
        }

        /// <summary>
        /// Compares with the == operator on Employee, whereas IsRead matches by Id.
        /// </summary>
        private bool IsSender(Employee employee, DiscussionMessageInfo info)
        {
            return employee == info.SenderProfile.RealEmployee;
        }
        
        /// <summary>
        /// Matches by Id, so a different Employee instance with the same Id still counts as a
        /// reader.
        /// </summary>
        private bool IsRead(Employee employee, DiscussionMessageInfo info)
        {
            return info.ReadersEmployees.Any(x => x.Id == employee.Id);
        }
        
        /// <summary>
        /// The token definitions go to the base class; the misc service is kept for the holder
        /// lookups above.
        /// </summary>
        public DocumentUserStatusComponentDefinition(
            TokenDefinitionProvider tokenDefinitions,
            DocumentMiscService documentMiscService) : base(tokenDefinitions)
        {
            _documentMiscService = documentMiscService;
        }
    }
}
