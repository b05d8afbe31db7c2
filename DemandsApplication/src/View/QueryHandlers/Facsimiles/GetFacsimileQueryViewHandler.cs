/*
 * Answers a facsimile query from the user service's current real employee rather than from any
 * field of the incoming request, so every caller receives their own facsimile, converted to a view
 * DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Facsimiles;
using Demands.Core.Configurations;
using Demands.Services;
using AutoMapper;
using Demands.Core.Model.Organization.OrgGroups;
using System.Linq.Expressions;
using Demands.Application.View.DTO.OrgGroups;
using Microsoft.Extensions.Primitives;

namespace Demands.Application.View.QueryHandlers.Facsimiles
{
    public sealed class GetFacsimileQueryViewHandler :
        QueryHandler<GetFacsimileQueryViewDTO>
    {
        private readonly SensitiveInformationConfiguration _sensitiveInformation;
        private readonly IUserService _userService;

        public GetFacsimileQueryViewHandler(SensitiveInformationConfiguration sensitiveInformation,
            IUserService userService)
        {
            _sensitiveInformation = sensitiveInformation;
            _userService = userService;
        }

        /// <summary>The signed-in employee's own facsimile (the real employee's); null when none is stored.</summary>
        protected override object Execute(GetFacsimileQueryViewDTO request) =>
            _userService.GetCurrentRealEmployee().Facsimile?.ToViewDTO();
    }
}
