/*
 * Serves the mobile autocomplete lookups for people tied to documents, such as receivers,
 * approvers, access receivers and comment receivers. Most GET actions set the current user's
 * operation profile, then fill a specific mobile query from the query string and hand it to Run.
 * Run either searches by term or, when item ids are given, resolves just those items. The POST Get
 * action instead receives an already bound query of any type and executes it. Every path returns
 * the mobile DTO AutocompleteQueryResult, which the alias below pins to the Demands.Mobile.DTO
 * type.
 */
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Mobile;
using Demands.Application.Autocompletes.Appointments;
using Demands.Application.Autocompletes.Employees;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model;
using Demands.Mobile.DTO.Autocompletes;
using Demands.Web.Common;
using Demands.Services;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Organization;
using AutocompleteQueryResult = Demands.Mobile.DTO.Autocompletes.AutocompleteQueryResult;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/autocompletes")]
public sealed class AutocompleteMobileController : BaseMobileController
{
	private readonly IUserService userService;
	private readonly IDiagnosticContext diagnosticContext;

	public AutocompleteMobileController(IUserService userService, IDiagnosticContext diagnosticContext)
	{
		this.userService = userService;
		this.diagnosticContext = diagnosticContext;
	}

	[HttpGet]
	[Route("DocumentReceivers")]
	public async Task<AutocompleteQueryResult> DocumentReceivers(Guid profileId, string term, Guid documentTypeId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		// The profile is set on the user before the query is created and run.
		// DocumentAccessReceivers and ImpersonationEmployees do not set one.
		userService.User.SetOperationProfile(profileId);

		// This query is obtained from Service<T>.GetInstance rather than built with an object
		// initializer like the others.
		var query = Service<DocumentReceiverAutocompleteMobileQuery>.GetInstance();
		query.Term = term;
		query.IdsToRemove = idsToRemove;

		query.DocumentTypeId = documentTypeId;

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("DocumentPreapprovers")]
	public async Task<AutocompleteQueryResult> DocumentPreapprovers(Guid profileId, string term, Guid demandId, Guid routeId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		userService.User.SetOperationProfile(profileId);

		// The client's demandId and routeId map to the query's DocumentId and ApprovementSlotId.
		// The delegation and escalation endpoints below use the same mapping.
		var query = new DocumentPreapproverAutocompleteMobileQuery { Term = term, DocumentId = demandId, IdsToRemove = idsToRemove, ApprovementSlotId = routeId };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("DocumentDelegationApprovers")]
	public async Task<AutocompleteQueryResult> DocumentDelegationApprovers(Guid profileId, string term, Guid demandId, Guid routeId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		userService.User.SetOperationProfile(profileId);

		var query = new DocumentDelegationApproverAutocompleteMobileQuery { Term = term, DocumentId = demandId, ApprovementSlotId = routeId, IdsToRemove = idsToRemove };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("DocumentEscalationApprovers")]
	public async Task<AutocompleteQueryResult> DocumentEscalationApprovers(Guid profileId, string term, Guid demandId, Guid routeId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		userService.User.SetOperationProfile(profileId);

		var query = new DocumentEscalationApproverAutocompleteMobileQuery { Term = term, DocumentId = demandId, ApprovementSlotId = routeId, IdsToRemove = idsToRemove };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("DocumentAccessReceivers")]
	public async Task<AutocompleteQueryResult> DocumentAccessReceivers(string term, Guid demandId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		var query = new DocumentAccessReceiverAutocompleteMobileQuery { Term = term, DocumentId = demandId, IdsToRemove = idsToRemove };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("ImpersonationEmployees")]
	public async Task<AutocompleteQueryResult> ImpersonationEmployees(string term, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		// Only the term is passed: this lookup takes no document, profile or ids to remove.
		var query = new ImpersonationAutocompleteMobileQuery { Term = term };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("CommentReceivers")]
	public async Task<AutocompleteQueryResult> CommentReceivers(Guid profileId, string term, Guid documentId, Guid? quoteId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		userService.User.SetOperationProfile(profileId);

		// quoteId is optional and stays null when the client omits it.
		var query = new DiscussionMessageReceiverAutocompleteMobileQuery { Term = term, DocumentId = documentId, QuoteId = quoteId, IdsToRemove = idsToRemove };

		return await Run(query, itemsIds);
	}

	[HttpGet]
	[Route("DocumentRevokableAcquaintanceReceivers")]
	public async Task<AutocompleteQueryResult> DocumentRevokableAcquaintanceReceivers(Guid profileId, string term, Guid documentId, [FromQuery(Name = "idsToRemove")] List<Guid> idsToRemove, [FromQuery(Name = "itemsIds")] List<Guid> itemsIds = null)
	{
		userService.User.SetOperationProfile(profileId);

		var query = new DocumentRevokableAcquaintanceAutocompleteMobileQuery { Term = term, DocumentId = documentId, IdsToRemove = idsToRemove };

		return await Run(query, itemsIds);
	}

	[HttpPost]
	[Route("Get")]
	public async Task<AutocompleteQueryResult> Get([ModelBinder(BinderType = typeof(RequestMobileModelBinder))] IAutocompleteQuery query, CancellationToken ct)
	{
		// The runtime query type name is added to the request log, since this single route can
		// carry any query type.
		diagnosticContext.Set("QueryType", query.GetType().Name);

		// The concrete query instance comes from RequestMobileModelBinder. Execute is called
		// directly, so no itemsIds filtering applies on this path.
		var result = await query.Execute(ct);

		return new AutocompleteQueryResult
		{
			HasMoreItems = result.HasMoreItems,
			Items = result.Items
		};
	}

	/// <summary>
	/// Chooses between a term search and a lookup by ids. A null or empty itemsIds runs the query
	/// normally, while a list such as [a, b] calls GetFilteredItems to resolve only those two
	/// entities. Both branches copy HasMoreItems and Items into the mobile result.
	/// </summary>
	private async Task<AutocompleteQueryResult> Run<T>(EntityAutocompleteQuery<T> query, List<Guid> itemsIds = null, CancellationToken ct = default) where T : Entity
	{
		AutocompleteQueryResult result;

		if (itemsIds is null || itemsIds.IsEmpty())
		{
			var queryResult = await query.Run(ct: ct);
			result = new AutocompleteQueryResult
			{
				HasMoreItems = queryResult.HasMoreItems,
				Items = queryResult.Items
			};

		}
		else
		{
			var queryResult = await query.GetFilteredItems(itemsIds, ct: ct);

			result = new AutocompleteQueryResult
			{
				HasMoreItems = queryResult.HasMoreItems,
				Items = queryResult.Items
			};
		}

		return result;
	}
}
