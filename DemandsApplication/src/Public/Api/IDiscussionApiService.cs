/*
 * Declares the public API contract for discussion messages: a search by the given options that
 * returns message DTOs, and a send that takes the message to post and returns it as a message DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands;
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

namespace Demands.Application.Public.Api;

public interface IDiscussionApiService
{
	Task<List<DiscussionMessageApiDTO>> Search(DiscussionSearchOptionsApiDTO dto);

	Task<DiscussionMessageApiDTO> Send(SendDiscussionMessageApiDTO dto);
}
