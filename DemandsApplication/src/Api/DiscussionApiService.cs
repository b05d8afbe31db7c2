/*
 * Exposes document discussions through API DTOs: both operations load the document and check it
 * against the caller's aggregated profile, then hand off to the discussion service. Search returns
 * the messages found for a term, mapped to API DTOs. Send builds a domain message from the
 * request, adds a quoted message when one is referenced, sends it and returns it mapped back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands;
using Demands.Application.Public.Api;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO;
using Demands.DTO.Discussion;
using Demands.DTO.DocumentDetails;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Api;

public class DiscussionApiService : BaseService, IDiscussionApiService
{
	private readonly IDocumentService _documentApi;

	private readonly DiscussionService _discussionService;

	public async Task<List<DiscussionMessageApiDTO>> Search(DiscussionSearchOptionsApiDTO dto)
	{
		var details = await _documentApi.GetDetails(dto.DocumentId);
		details.Document.GetProfileAndEnsureAccess(base.User.AggregatedProfile);
		var messages = await _discussionService.Search(details, dto.Term, dto.Skip, dto.Count);
		return messages
			.Select(x => x.ToApiDTO())
			.ToList();
	}

	public async Task<DiscussionMessageApiDTO> Send(SendDiscussionMessageApiDTO dto)
	{
		var document = await _documentApi.Get(dto.DocumentId);
		
		document.GetProfileAndEnsureAccess(User.AggregatedProfile);
		
		var message = new DiscussionMessage
		{
			Id = dto.Id,
			Text = dto.Text,
			Attachments = dto.Attachments
				.Select(x => x.FromApiDTO())
				.ToList(),
			Receivers = dto.Receivers
				.Select(x => x.FromApiDTO())
				.ToList(),
		};
		if (dto.QuoteMessageId.HasValue)
		{
			// The quote is looked up by id. If storage returns nothing, Quote stays null, and
			// SingleOrDefault throws if more than one message comes back.
			message.Quote = (await DiscussionStorage.Get(new[] {dto.QuoteMessageId.Value})).SingleOrDefault();
		}
		await _discussionService.Send(message, document);
		// Mapping happens after Send, so the DTO reflects any values Send set on this same message
		// object.
		return message.ToApiDTO();
	}

	public DiscussionApiService(IDocumentService documentApi, DiscussionService discussionService)
	{
		_documentApi = documentApi;
		_discussionService = discussionService;
	}
}
