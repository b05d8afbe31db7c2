/*
 * Runs before every command in the request pipeline and blocks commands sent during an
 * impersonated session unless the roles allow them. A non-impersonated user always passes to the
 * next handler. An impersonating user with the "Impersonator" role may run any command. A user
 * with both "Admin" and "ReadOnlyImpersonator" may run only the listed admin commands. Any other
 * impersonated command throws LackPermissionException before the handler runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Assistants;
using Demands.Application.View.DTO.Command.OrgGroups;
using Demands.Application.View.DTO.Command.Registries;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.Pipelines;

public class AuthorizeImpersonationPipeline : RequestPipeline<CommandViewDTO>
{
    private readonly IUserService userService;

    public AuthorizeImpersonationPipeline(IUserService userService)
    {
        this.userService = userService;
    }

    public override async Task<object> HandleAsync(CommandViewDTO request, RequestHandlerDelegate<object> next, CancellationToken ct)
    {
        // The role check runs only when the session is impersonated.
        if (userService.IsImpersonated && !CanExecuteImpersonated(request))
        {
            throw new LackPermissionException();
        }

        return await next();
    }

    private bool CanExecuteImpersonated(CommandViewDTO request)
    {
        var roles = userService.Roles;
        if (roles.Contains("Impersonator"))
        {
            return true;
        }

        // Both roles are required; "Admin" alone or "ReadOnlyImpersonator" alone gives false.
        if (roles.Contains("Admin") && roles.Contains("ReadOnlyImpersonator"))
        {
            // Compares the exact runtime type, so a subclass of a listed command is not allowed.
            return AdminCommandTypes.Contains(request.GetType());
        }

        return false;
    }

    /// <summary>
    /// Six command types: three org group operations, registry number components, and adding or
    /// removing an assistant.
    /// </summary>
    static readonly IReadOnlySet<Type> AdminCommandTypes = new HashSet<Type>()
    {
        typeof(CreateOrgGroupCommandViewDTO),
        typeof(EditOrgGroupCommandViewDTO),
        typeof(DeleteOrgGroupCommandViewDTO),
        typeof(EditRegistryNumberComponentsCommandViewDTO),

        typeof(CreateAssistantCommandViewDTO),
        typeof(RemoveAssistantCommandViewDTO),
    };
}
