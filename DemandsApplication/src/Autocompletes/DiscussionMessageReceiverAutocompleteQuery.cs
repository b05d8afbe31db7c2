using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Services;

namespace Demands.Application.Autocompletes;

/// <summary>
/// Whom a discussion message on a document can be addressed to: everybody, or one employee or
/// org unit. Documents whose type keeps the discussion among the participants offer the
/// participants only; the others offer anybody in the org structure. When a message is quoted,
/// its sender comes first.
/// </summary>
public class DiscussionMessageReceiverAutocompleteQuery : EntityAutocompleteQuery<DiscussionMessageReceiver>
{
	private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

	private IDocumentMembershipService Membership => Service<IDocumentMembershipService>.GetInstance();

	private DiscussionService Discussion => Service<DiscussionService>.GetInstance();

	public Guid DocumentId { get; set; }

	/// <summary>The message being answered, if any.</summary>
	public Guid? QuoteId { get; set; }

	protected override async Task<List<AutocompleteItem<DiscussionMessageReceiver>>> GetSourceItemsAsync(CancellationToken ct)
	{
		var document = await DocumentApi.Get(DocumentId);
		var me = User?.RealEmployee;
		var items = new List<AutocompleteItem<DiscussionMessageReceiver>>
		{
			new(DiscussionMessageReceiver.All()) { Title = "Все участники" }
		};

		if (document?.Type.DiscussionMessageReceiverScope == DiscussionMessageReceiverScope.Organization)
		{
			items.AddRange((await OrgStructureSearch.SearchEmployees(Term))
				.Where(x => x != me && !x.IsFired)
				.Select(x => ToItem(DiscussionMessageReceiver.FromEmployee(x), x.ToAutocompleteItem())));
			items.AddRange((await OrgStructureSearch.SearchOrgUnits(Term))
				.Select(x => ToItem(DiscussionMessageReceiver.FromOrgUnit(x), x.ToAutocompleteItem())));
		}
		else if (document != null)
		{
			items.AddRange(Membership.GetDocumentScope(document)
				.Select(x => x.Employee ?? x.RealEmployee)
				.Where(x => x != null && x != me)
				.Distinct()
				.Select(x => ToItem(DiscussionMessageReceiver.FromEmployee(x), x.ToAutocompleteItem())));
		}

		if (QuoteId is { } quoteId && await Discussion.Get(quoteId) is { } quote)
		{
			var sender = quote.SenderProfile?.Employee ?? quote.SenderProfile?.RealEmployee;
			items.Where(x => x.Value.Employee != null && x.Value.Employee == sender).ForEach(x => x.RelevanceScore += 100);
		}

		return items;
	}

	protected override Guid? GetId(DiscussionMessageReceiver value) => value.GetReceiverId();

	protected override object Convert(DiscussionMessageReceiver entity) => entity.ToViewDTO();

	private static AutocompleteItem<DiscussionMessageReceiver> ToItem<T>(DiscussionMessageReceiver receiver, AutocompleteItem<T> shown)
		=> new(receiver) { Title = shown.Title, Subtitle = shown.Subtitle };
}
