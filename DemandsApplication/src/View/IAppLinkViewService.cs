/*
 * Returns all app link view DTOs for users, taking the user service as a parameter.
 */
using System.Collections.Generic;
using Demands.Application.Public;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Extensions;
using Demands.Services;

namespace Demands.Application.View
{
    public interface IAppLinkViewService
    {
        List<UserViewDTO.AppLinkViewDTO> GetAll(IUserService userService);
    }
}
