using System.Collections;
using System.Reflection;
using Demands.Common;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services.Types;

namespace Demands.Core.Converters.Commands;

/// <summary>
/// The history form of one document command type (<see cref="DTOConverterMark.Default"/>), one
/// instance per concrete command type; the same values make the draft form of a command with no
/// data form of its own (<see cref="DTOConverterMark.DataDTOConvert"/>). Plain values (strings, numbers, dates, ids, enums, their
/// nullable and list forms) are kept as they are; an object with a <see cref="Guid"/> id is kept by
/// its id and found again through the organization's and the document types' lookups, so a kind
/// with no lookup (slots, attachments, documents) reads back as null. The document, profile,
/// delegation and history entry are kept beside the command by the history entry (by the draft);
/// other values are not kept.
/// </summary>
public class DocumentCommandDTOConverter : IDTOConverter
{
    private static readonly string[] KeptBeside =
    {
        nameof(DocumentCommand.Document), nameof(DocumentCommand.Profile),
        nameof(DocumentCommand.CommandDelegation), nameof(DocumentCommand.HistoryItem)
    };

    private static readonly Dictionary<Type, Func<Guid, object>> Lookups = new()
    {
        [typeof(Employee)] = Organization.GetEmployee,
        [typeof(Appointment)] = Organization.GetAppointment,
        [typeof(OrgUnit)] = Organization.GetOrgUnit,
        [typeof(OrgGroup)] = id => Organization.ToOrgGroup(id),
        [typeof(Contractor)] = Organization.GetContractor,
        [typeof(Procuration)] = id => Organization.ToProcuration(id),
        [typeof(DocumentType)] = id => Service<IDocumentTypeProvider>.GetInstance().GetType(id),
    };

    private readonly List<PropertyInfo> _properties;

    public DocumentCommandDTOConverter(Type commandType, DTOConverterMark mark = DTOConverterMark.Default)
    {
        Type = commandType;
        Mark = mark;
        _properties = commandType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => x.CanRead && x.GetSetMethod(true) != null && x.GetIndexParameters().Length == 0)
            .Where(x => !KeptBeside.Contains(x.Name))
            .GroupBy(x => x.Name).Select(x => x.First())
            .Where(x => IsPlain(x.PropertyType) || IdOf(x.PropertyType) != null
                        || (ItemType(x.PropertyType) is { } item && (IsPlain(item) || IdOf(item) != null)))
            .ToList();
    }

    public DTOConverterMark Mark { get; }

    public Type Type { get; }

    public Type DTOType => typeof(DocumentCommandDTO);

    private static IJsonSerializer JsonSerializer => Service<IJsonSerializer>.GetInstance();

    public object ConvertToDTO(object entity)
    {
        var dto = new DocumentCommandDTO();
        foreach (var property in _properties)
            dto.Values[property.Name] = JsonSerializer.Serialize(ToStored(property.PropertyType, property.GetValue(entity)));
        return dto;
    }

    public object ConvertFromDTO(object dataDTO, Document document)
    {
        var command = (DocumentCommand)Activator.CreateInstance(Type, nonPublic: true);
        command.Document = document;
        var values = ((DocumentCommandDTO)dataDTO)?.Values ?? new Dictionary<string, string>();
        foreach (var property in _properties)
        {
            if (!values.TryGetValue(property.Name, out var json))
                continue;
            var type = property.PropertyType;
            var itemType = ItemType(type);
            if (IsPlain(type) || (itemType != null && IsPlain(itemType)))
                property.SetValue(command, JsonSerializer.Deserialize(json, type));
            else if (IdOf(type) != null)
            {
                if (Lookups.TryGetValue(type, out var lookup))
                    property.SetValue(command, JsonSerializer.Deserialize<Guid?>(json) is { } id ? lookup(id) : null);
            }
            else if (Lookups.TryGetValue(itemType, out var lookup) && JsonSerializer.Deserialize<List<Guid>>(json) is { } ids)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (var item in ids.Select(lookup).Where(x => x != null))
                    list.Add(item);
                property.SetValue(command, list);
            }
        }
        return command;
    }

    private static object ToStored(Type type, object value)
    {
        if (value == null || IsPlain(type) || IsPlain(ItemType(type) ?? typeof(object)))
            return value;
        if (IdOf(type) is { } id)
            return id.GetValue(value);
        var itemId = IdOf(ItemType(type));
        return ((IEnumerable)value).Cast<object>().Where(x => x != null).Select(x => (Guid)itemId.GetValue(x)).ToList();
    }

    private static bool IsPlain(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid)
               || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan);
    }

    /// <summary>The <see cref="Guid"/> id of an entity type; null for any other type.</summary>
    private static PropertyInfo IdOf(Type type) =>
        type == null || !type.IsClass || type == typeof(string) || typeof(IEnumerable).IsAssignableFrom(type)
            ? null
            : type.GetProperty("Id", BindingFlags.Public | BindingFlags.Instance) is { PropertyType: var t } id && t == typeof(Guid) ? id : null;

    /// <summary>The item type of a List&lt;T&gt; (or a sequence it can be assigned from); null otherwise.</summary>
    private static Type ItemType(Type type) =>
        type.IsGenericType && type.GetGenericArguments().Length == 1
            && type.IsAssignableFrom(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]))
            ? type.GetGenericArguments()[0]
            : null;
}
