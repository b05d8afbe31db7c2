/*
 * Reuses the discussion message receiver autocomplete unchanged, except that each result entity is
 * converted to its mobile DTO.
 */
using Demands.Application.Mobile;
using Demands.Core.Model.Discussion;

namespace Demands.Application.Autocompletes.Mobile;

public class DiscussionMessageReceiverAutocompleteMobileQuery : DiscussionMessageReceiverAutocompleteQuery
{
	protected override object Convert(DiscussionMessageReceiver entity)
	{
		return entity.ToMobileDTO();
	}
}
