/*
 * Declares an interface with no members, so implementing it adds no method a caller could invoke
 * through it.
 */
using System.Linq;
using Demands.Application.View.CommandHandlers.Tags;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View;

public interface ITagViewService
{

}
