using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.PostNames;

/// <summary>Post names of appointments, formatted by the post name rules.</summary>
public interface IPostNameService
{
    string GetPostNameWithOrgUnitNumber(Appointment self, DeclensionCase? declensionCase = default);

    string GetFullPostNameWithOrganization(Appointment self, bool addOrganization = false);

    string GetPostNameWithOrganization(Appointment self);

    string GetFullPostNameInDeclension(Appointment self, DeclensionCase? declensionCase = default);

    string GetFullPostNameInDeclensionOrNull(Appointment self, DeclensionCase? declensionCase = default);

    string GetFullPostNameWithOrganizationOrNull(Appointment self, bool addOrganization = false);

    string GetPostName(Appointment appointment, PostNameFormatterSettings settings);
}
