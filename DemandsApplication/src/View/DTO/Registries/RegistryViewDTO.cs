/*
 * Defines the registry view model and its parts: a registry with its numbering settings and number
 * components, and the component types and examples shown when editing. It also covers the
 * retroactive registration strategy with its type catalogue, and a details object that bundles a
 * registry with its edit commands and helper queries. RetroactiveRegistrationStrategyViewDTO
 * computes its own Description from Type and its settings. When a setting is missing, it falls
 * back to the shared descriptions held in static instances of
 * RetroactiveRegistrationStrategyTypeViewDTO.
 */
using Demands.Application.View.DTO.Command.Registries;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Core.Model.Registries;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Registries;

public class RegistryViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public int? Counter { get; set; }

    public RetroactiveRegistrationStrategyViewDTO RetroactiveRegistrationStrategy { get; set; }

    public List<RegistryNumberComponentViewDTO> NumberComponents { get; set; } = [];
}

/// <summary>
/// One component of a registry number, given as a type name plus a value.
/// </summary>
public class RegistryNumberComponentViewDTO : ViewDTO
{
    public string TypeName { get; set; }

    public string Value { get; set; }
}

public class RegistryNumberComponentTypeViewDTO : ViewDTO
{
    /// <summary>
    /// A single shared instance describing the Variable component type; every reference to Variable
    /// points to this same object.
    /// </summary>
    public static readonly RegistryNumberComponentTypeViewDTO Variable = new()
    {
        Name = "Variable",
        DisplayName = "Переменная",
        Description = "Динамическое значени",
    };

    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public string ConditionDescription { get; set; }

    public bool IsUnique { get; set; }
}

/// <summary>
/// Example counterpart of a number component: the type name and the sample value it produced.
/// </summary>
public class RegistryNumberComponentExampleViewDTO : ViewDTO
{
    public string TypeName { get; set; }

    public string Value { get; set; }
}

/// <summary>
/// An example registry number as full text, together with the per-component example values that
/// make it up.
/// </summary>
public class RegistryNumberExampleViewDTO : ViewDTO
{
    public string Text { get; set; }

    public List<RegistryNumberComponentExampleViewDTO> NumberComponentsExamples { get; set; } = [];
}

public class RetroactiveRegistrationStrategyViewDTO : ViewDTO
{
    /// <summary>
    /// A null Type falls through to the discard arm of Description and yields an empty string.
    /// </summary>
    public RetroactiveRegistrationStrategyType? Type { get; set; }

    /// <summary>
    /// Разделитель дробной части, используемый для вставки новых номеров
    /// </summary>
    public string FractionNumberSeparator { get; set; }

    /// <summary>
    /// Количество резервируемых номеров в конце каждого уходящего рабочего дня
    /// </summary>
    public int? ReservationCount { get; set; }

    /// <summary>
    /// Chooses text by Type. For ReserveAdditionalNumbers, a null ReservationCount falls back to
    /// the generic text of the static ReserveAdditionalNumbers instance. A value such as 5 is
    /// passed with three noun forms to ToQuantity, and the result is embedded in a per-day
    /// reservation sentence. For AddFractionNumber, a null separator falls back in the same way,
    /// while a separator such as "/" is quoted inside «» in the sentence. Any other value,
    /// including null, gives string.Empty. Only the setting that matches Type is read.
    /// </summary>
    public string Description => Type switch
    {
        RetroactiveRegistrationStrategyType.ReserveAdditionalNumbers => ReservationCount is null
            ? RetroactiveRegistrationStrategyTypeViewDTO.ReserveAdditionalNumbers.Description
            : $"В конце каждого дня резервируется {ReservationCount.Value.ToQuantity("номер", "номера", "номеров")} для регистрации задним числом",
        RetroactiveRegistrationStrategyType.AddFractionNumber => FractionNumberSeparator is null
            ? RetroactiveRegistrationStrategyTypeViewDTO.AddFractionNumber.Description
            : $"Через разделитель «{FractionNumberSeparator}» добавляется номер",
        _ => string.Empty
    };
}

public class RetroactiveRegistrationStrategyTypeViewDTO : ViewDTO
{
    /// <summary>
    /// Static catalogue entries that pair each strategy enum value with its generic description.
    /// Description above reads them as fallbacks.
    /// </summary>
    public static readonly RetroactiveRegistrationStrategyTypeViewDTO ReserveAdditionalNumbers = new()
    {
        Type = EnumValueViewDTO.Get(RetroactiveRegistrationStrategyType.ReserveAdditionalNumbers),
        Description = "В конце каждого дня резервируется N номеров, которые будут использованы при регистрации задним числом",
    };

    public static readonly RetroactiveRegistrationStrategyTypeViewDTO AddFractionNumber = new()
    {
        Type = EnumValueViewDTO.Get(RetroactiveRegistrationStrategyType.AddFractionNumber),
        Description = "К порядковому номера документа добавится указанный разделитель, после которого будут указываться новые номера",
    };

    /// <summary>
    /// Both properties are init-only, so the two static instances cannot be changed after creation.
    /// </summary>
    public EnumValueViewDTO Type { get; init; }

    public string Description { get; init; }
}

/// <summary>
/// Payload for editing a registry: the registry, the available strategy types, and component types
/// split into basic and variable lists. It also holds the commands and queries for editing, example
/// generation and validation, and all lists default to empty.
/// </summary>
public class RegistryDetailsViewDTO : ViewDTO
{
    public RegistryViewDTO Registry { get; set; }

    public List<RetroactiveRegistrationStrategyTypeViewDTO> RetroactiveRegistrationStrategyTypes { get; set; } = [];

    public List<RegistryNumberComponentTypeViewDTO> BasicNumberComponentTypes { get; set; } = [];

    public List<RegistryNumberComponentTypeViewDTO> VariableNumberComponentTypes { get; set; } = [];

    public EditRegistryCommandViewDTO EditRegistryCommand { get; set; }

    public EditRegistryNumberComponentsCommandViewDTO EditRegistryNumberComponentsCommand { get; set; }

    public GetRegistryNumberExampleQueryViewDTO GetRegistryNumberExampleQuery { get; set; }

    public ValidateRegistryNumberComponentsQueryViewDTO ValidateRegistryNumberComponentsQuery { get; set; }
}

/// <summary>
/// Minimal registry search hit with an id and a name.
/// </summary>
public class RegistrySearchResultViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }
}
