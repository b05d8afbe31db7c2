/*
 * Decides who may see a substitution and whether its absent employee and substitute are allowed
 * for the current user. Admins pass every check except the rule against one person in both roles.
 * Other users pass if they are responsible for administration, given as a set of appointments, or
 * if GetSupervisors, read from the employees' appointments, shows a supervisor relation.
 * GetParticipantsValidationError runs the absentee check, then the substitute check, then the
 * same-person check, and returns the first error message or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application;

/// <summary>
/// Класс, представляющий методы расширения <see cref="Substitution"/>
/// </summary>
internal static class SubstitutionExtensions
{
    /// <summary>
    /// Проверяет, что текущий пользователь может получить доступ к замещению
    /// </summary>
    /// <param name="self">Замещение</param>
    /// <param name="userService">Пользовательский сервис</param>
    /// <returns>Признак того, что текущий пользователь может получить доступ к замещению</returns>
    public static bool CanBeAccessedBy(this Substitution self, IUserService userService)
    {
        // Access is granted to an admin, the absent employee, the substitute or the creator, each
        // compared with the user's RealEmployee.
        var currentRealEmployee = userService.User.RealEmployee;
        if (!userService.IsRoleAdmin()
            && self.Appointment.Employee != currentRealEmployee
            && self.Substitute != currentRealEmployee
            && self.CreatorPersonId != currentRealEmployee.Id)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Получить ошибку валидации данных замещения
    /// </summary>
    /// <param name="substitution">Замещение</param>
    /// <param name="userService">Пользовательский сервис</param>
    /// <param name="responsibles">Ответственные за администрирование</param>
    /// <returns>Ошибка валидации данных замещения</returns>
    public static string? GetParticipantsValidationError(this Substitution substitution, IUserService userService, IReadOnlySet<Appointment> responsibles)
    {
        var absentee = substitution.Appointment.Employee;

        // The first error found is returned, so when both participants fail, only the absentee's
        // message is shown.
        var absenteeValidationError = GetAbsenteeValidationError(absentee, userService, responsibles);
        if (absenteeValidationError is not null)
        {
            return absenteeValidationError;
        }

        var substitute = substitution.Substitute;

        var substituteValidationError = GetSubstituteValidationError(substitute, userService, responsibles);
        if (substituteValidationError is not null)
        {
            return substituteValidationError;
        }

        // Reached only when both role checks pass. For an admin, this is the only check that can
        // fail.
        return absentee == substitute ? $"{absentee.GetFullName()} не может быть одновременно отсутствующим и замещающим" : null;
    }

    /// <summary>
    /// Получить ошибку валидации отсутствующего
    /// </summary>
    /// <param name="absentee">Отсутствующий</param>
    /// <param name="userService">Пользовательский сервис</param>
    /// <param name="responsibles">Ответственные за администрирование</param>
    /// <returns>Ошибка валидации отсутствующего</returns>
    public static string? GetAbsenteeValidationError(this Employee absentee, IUserService userService, IReadOnlySet<Appointment> responsibles)
    {
        if (userService.IsRoleAdmin())
        {
            return null;
        }

        var user = userService.User;
        // Responsibility is checked against the main profile's appointment, and membership alone
        // lets the user name any absentee.
        if (responsibles.Contains(user.AggregatedProfile.MainProfile.Appointment))
        {
            return null;
        }

        // Otherwise the absentee must be the main profile's real employee, or have that employee
        // among the supervisors of one of their appointments.
        if (!IsSubordinateOrSelf(absentee, user.AggregatedProfile.MainProfile.RealEmployee))
        {
            return $"{absentee.GetFullName()} не является подчиненным";
        }

        return null;
    }
    
    /// <summary>
    /// Получить ошибку валидации замещающего
    /// </summary>
    /// <param name="substitute">Замещающий</param>
    /// <param name="substitutedAppointment">Отсутствующий</param>
    /// <param name="userService">Пользовательский сервис</param>
    /// <param name="responsibles">Ответственные за администрирование</param>
    /// <returns>Ошибка валидации замещающего</returns>
    public static string? GetSubstituteValidationError(this Employee substitute, Appointment substitutedAppointment, IUserService userService, IReadOnlySet<Appointment> responsibles)
    {
        if (userService.IsRoleAdmin())
        {
            return null;
        }

        var user = userService.User;
        // This overload reads user.Appointment here and user.RealEmployee below, where the other
        // overload reads the main profile.
        if (responsibles.Contains(user.Appointment))
        {
            return null;
        }

        if (!IsAppointmentSubordinateOrSelf(substitute, substitutedAppointment, user))
        {
            return "Сотрудник не является подчиненным";
        }

        // The substituted appointment's unit must be among the units that GetOrgUnitAndAncestors
        // yields for the substitute's appointments. Distinct does not change the result.
        if (!substitute
                .Appointments
                .SelectMany(x => x.OrgUnit.GetOrgUnitAndAncestors())
                .Distinct()
                .Contains(substitutedAppointment.OrgUnit))
        {
            return "Сотрудник не находится в том же подразделении";
        }
        
        // When the user's own appointment is being replaced, the substitute must have that exact
        // appointment among the supervisors of one of their appointments, not merely the user as
        // an employee.
        if (substitutedAppointment.Employee == user.RealEmployee)
        {
            if (!substitute
                    .Appointments
                    .SelectMany(x => x.GetSupervisors())
                    .Contains(substitutedAppointment))
            {
                return "Сотрудник не является подчиненным назначению";
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Получить ошибку валидации замещающего
    /// </summary>
    /// <param name="substitute">Замещающий</param>
    /// <param name="userService">Пользовательский сервис</param>
    /// <param name="responsibles">Ответственные за администрирование</param>
    /// <returns>Ошибка валидации замещающего</returns>
    public static string? GetSubstituteValidationError(this Employee substitute, IUserService userService, IReadOnlySet<Appointment> responsibles)
    {
        if (userService.IsRoleAdmin())
        {
            return null;
        }

        var user = userService.User;
        if (responsibles.Contains(user.AggregatedProfile.MainProfile.Appointment))
        {
            return null;
        }

        if (!IsSubordinateOrSelf(substitute, user.AggregatedProfile.MainProfile.RealEmployee))
        {
            return $"{substitute.GetFullName()} не является подчиненным";
        }

        return null;
    }

    private static bool IsSubordinateOrSelf(Employee subordinateCandidate, Employee supervisorCandidate)
    {
        // Equality is checked first, so an employee always counts as their own subordinate, even
        // with no appointments.
        if (subordinateCandidate == supervisorCandidate)
        {
            return true;
        }
        
        // Example: if one of A's appointments has a supervisor appointment held by B, then the
        // call with A and B returns true. An employee with no appointments yields false unless the
        // two are equal.
        return subordinateCandidate
            .Appointments
            .SelectMany(x => x.GetSupervisors())
            .Select(x => x.Employee)
            .Distinct()
            .Contains(supervisorCandidate);
    }

    private static bool IsAppointmentSubordinateOrSelf(Employee substitute, Appointment substitutedAppointment, User user)
    {
        // The holder of the substituted appointment passes. Otherwise the main profile's real
        // employee must supervise one of the substitute's appointments.
        if (substitute == substitutedAppointment.Employee)
        {
            return true;
        }
        
        return substitute
            .Appointments
            .SelectMany(x => x.GetSupervisors())
            .Select(x => x.Employee)
            .Distinct()
            .Contains(user.AggregatedProfile.MainProfile.RealEmployee);
    }
}
