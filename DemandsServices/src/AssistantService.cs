/*
 * Reports whether the current user's profile context grants the POAWrite permission, which decides
 * if assistants can be edited.
 */
using System;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System.Linq;
using System.Linq.Expressions;
using Demands.Services.Profiles;

namespace Demands.Services
{
    public class AssistantService : BaseService
    {
        public bool UserCanEditAssistants()
        {
            var profileContext = ProfileContexts.For(User);
            return profileContext.Permissions.Contains(ProfilePermission.POAWrite);
        }
    }
}
