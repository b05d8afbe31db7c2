using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.PostNames;

/// <summary>Post names of appointments, formatted by the post name rules.</summary>
public interface IPostNameService
{
    string GetFullPostNameWithOrganization(Appointment self, bool addOrganization = false);

    string GetPostNameWithOrganization(Appointment self);

    string GetFullPostNameInDeclension(Appointment self, DeclensionCase? declensionCase = default);
}
