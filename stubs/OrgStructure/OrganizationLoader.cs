// Stands in for OrgStructure, the client library of the org-structure service, which no package registry serves.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using OrgStructure.Contracts.DTO;
using OrgStructure.Model;

namespace OrgStructure;

/// <summary>
/// Reads the organisation JSON (<see cref="OrganizationDTO"/>) and builds the linked model from it.
/// A reference to an unknown id is an error that names the object.
/// </summary>
internal static class OrganizationLoader
{
    public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public static OrganizationDTO Parse(string json) =>
        JsonSerializer.Deserialize<OrganizationDTO>(json, JsonOptions)
        ?? throw new InvalidDataException("The organisation JSON is empty");

    public static Organization Build(OrganizationDTO dto, IReadOnlyDictionary<Guid, Type> relationClasses)
    {
        var org = new Organization();

        foreach (var x in dto.OrgUnits)
        {
            org.OrgUnits.Put(new OrgUnit(org, x.Id)
            {
                Name = x.Name,
                FullName = x.FullName,
                Desription = x.Description,
                Number = string.IsNullOrWhiteSpace(x.Number) ? null : x.Number,
                Type = x.Type,
                Level = ParseEnum(x.Level, OrgUnitLevel.None, $"level of unit {x.Id}"),
                Inn = x.Inn,
                Kpp = x.Kpp,
                Ogrn = x.Ogrn,
                IsDeleted = x.IsDeleted
            });
        }

        foreach (var x in dto.OrgUnits.Where(x => x.ParentId != null))
        {
            var unit = org.OrgUnits[x.Id];
            unit.ParentOrgUnit = Find(org.OrgUnits, x.ParentId.Value, $"parent of unit {x.Id}");
            unit.ParentOrgUnit.Children.Add(unit);
        }

        foreach (var x in dto.StaffPositions)
        {
            var position = new StaffPosition(org, x.Id)
            {
                OrgUnit = Find(org.OrgUnits, x.OrgUnitId, $"unit of staff position {x.Id}"),
                PostName = x.PostName,
                IsChief = x.IsChief,
                IsManager = x.IsManager || x.IsChief
            };
            position.OrgUnit.Positions.Add(position);
            org.StaffPositions.Put(position);
        }

        foreach (var x in dto.StaffPositions)
        {
            var position = org.StaffPositions[x.Id];
            position.FunctionalSupervisors.AddRange(x.SupervisorIds.Select(id => Find(org.StaffPositions, id, $"supervisor of staff position {x.Id}")));
            position.Secretaries.AddRange(x.SecretaryIds.Select(id => Find(org.StaffPositions, id, $"secretary of staff position {x.Id}")));
        }

        foreach (var x in dto.OrgUnits)
            org.OrgUnits[x.Id].Supervisors.AddRange(x.SupervisorIds.Select(id => Find(org.StaffPositions, id, $"supervisor of unit {x.Id}")));

        foreach (var x in dto.People)
        {
            org.People.Put(new Person(org, x.Id)
            {
                ExternalId = x.ExternalId,
                FirstName = x.FirstName,
                MiddleName = x.MiddleName,
                LastName = x.LastName,
                Gender = x.Gender,
                Email = x.Email,
                AuthEmail = x.AuthEmail,
                DomainLogin = x.DomainLogin,
                Snils = x.Snils,
                DateOfBirth = x.DateOfBirth,
                FireDate = x.FireDate,
                Phones = x.Phones.Where(p => !string.IsNullOrWhiteSpace(p)).ToList(),
                Locations = x.Locations.Where(p => !string.IsNullOrWhiteSpace(p)).ToList(),
                Vacations = x.Vacations.Select(v => new Vacation
                {
                    From = v.From,
                    To = v.To,
                    State = ParseEnum(v.State, VacationState.Approved, $"vacation state of person {x.Id}")
                }).ToList(),
                Contracts = x.Contracts.Select(c => new PersonContract { Id = c.Id, ExternalId = c.ExternalId }).ToList()
            });
        }

        foreach (var x in dto.People)
        {
            var person = org.People[x.Id];
            person.Favorites.AddRange(x.FavoritePersonIds.Select(id => Find(org.People, id, $"favourite of person {x.Id}")));
            person.FavoriteUnits.AddRange(x.FavoriteOrgUnitIds.Select(id => Find(org.OrgUnits, id, $"favourite unit of person {x.Id}")));
            person.Signatures.AddRange(x.DigitalSignatures.Select(s => new DigitalSignature
            {
                Id = s.Id,
                Person = person,
                SerialNumber = s.SerialNumber,
                ValidFromDate = s.ValidFromDate,
                ValidToDate = s.ValidToDate,
                CertificateOwner = ParseEnum(s.CertificateOwner, CertificateOwnerType.Person, $"certificate owner of signature {s.Id}"),
                Organization = s.OrganizationId == null ? null : Find(org.OrgUnits, s.OrganizationId.Value, $"organisation of signature {s.Id}")
            }));
            foreach (var f in x.Facsimiles)
            {
                var valueType = ParseEnum(f.ValueType, FacsimileValueType.Default, $"facsimile of person {x.Id}");
                person.FacsimileMap[valueType] = new PersonFacsimile
                {
                    ValueType = valueType,
                    Value = f.Value,
                    Width = f.Width,
                    Height = f.Height,
                    Baseline = f.Baseline
                };
            }
        }

        foreach (var x in dto.Appointments)
        {
            var appointment = new Appointment(org, x.Id)
            {
                Person = Find(org.People, x.PersonId, $"person of appointment {x.Id}"),
                StaffPosition = Find(org.StaffPositions, x.StaffPositionId, $"staff position of appointment {x.Id}"),
                IsMain = x.IsMain,
                From = x.From,
                To = x.To
            };
            appointment.Person.AllAppointments.Add(appointment);
            appointment.StaffPosition.AllAppointments.Add(appointment);
            org.Appointments.Put(appointment);
        }

        foreach (var x in dto.Substitutions)
        {
            org.Substitutions.Put(new Substitution(org, x.Id)
            {
                Appointment = Find(org.Appointments, x.AppointmentId, $"appointment of substitution {x.Id}"),
                Person = Find(org.People, x.PersonId, $"substitute of substitution {x.Id}"),
                From = x.From,
                To = x.To,
                Reason = x.Reason,
                OrderNumber = x.OrderNumber,
                CreatorPersonId = x.CreatorPersonId,
                BatchId = x.BatchId,
                CanAccessSecurityClassificationDocuments = x.CanAccessSecurityClassificationDocuments
            });
        }

        foreach (var x in dto.Procurations)
        {
            var procuration = new Procuration(org, x.Id)
            {
                Number = x.Number,
                InternalNumber = x.InternalNumber,
                IssueDate = x.IssueDate,
                ExpirationDate = x.ExpirationDate,
                DeactivationTime = x.DeactivationTime,
                ProofFileId = x.ProofFileId,
                GranterSignatureFileId = x.GranterSignatureFileId,
                GranterOrganization = Find(org.OrgUnits, x.GranterOrganizationId, $"granter organisation of procuration {x.Id}"),
                Granter = Find(org.People, x.GranterId, $"granter of procuration {x.Id}"),
                Proxy = Find(org.People, x.ProxyId, $"proxy of procuration {x.Id}"),
                Authorities = x.Authorities.ToList(),
                AccessList = x.AccessListIds.Select(id => Find(org.People, id, $"access list of procuration {x.Id}")).ToList()
            };
            procuration.Granter.Grants.Add(procuration);
            procuration.Proxy.Proxies.Add(procuration);
            org.Procurations.Put(procuration);
        }

        foreach (var x in dto.RelationTypes)
            org.RelationTypes.Create(new RelationType(x.Id, x.Name, x.Description));

        var relations = dto.Relations.Select(x => CreateRelation(org, x, relationClasses)).ToArray();
        org.Relations.Update(relations, []);

        org.WorkCalendar = new WorkCalendar(dto.SpecialDays
            .GroupBy(x => x.Date.Date)
            .ToDictionary(x => x.Key, x => new SpecialDay
            {
                DayType = ParseEnum<DayType>(x.Last().DayType, $"special day {x.Key:yyyy-MM-dd}"),
                MovedFromDate = x.Last().MovedFromDate
            }));

        return org;
    }

    private static Relation CreateRelation(Organization org, RelationDTO dto, IReadOnlyDictionary<Guid, Type> relationClasses)
    {
        var type = org.RelationTypes.GetOrDefault(dto.TypeId)
                   ?? throw new InvalidDataException($"Relation {dto.Id} has unknown type {dto.TypeId}");
        var principal = FindEntity(org, dto.PrincipalId) ?? throw new InvalidDataException($"Principal {dto.PrincipalId} of relation {dto.Id} is not in the organisation");
        var dependent = FindEntity(org, dto.DependentId) ?? throw new InvalidDataException($"Dependent {dto.DependentId} of relation {dto.Id} is not in the organisation");

        if (!relationClasses.TryGetValue(dto.TypeId, out var relationClass))
            return new Relation(dto.Id, type, principal, dependent);

        // A registered class is made through its (id, type, principal, dependent) constructor; its
        // settable properties are filled from the relation's properties by name.
        var constructor = relationClass.GetConstructors().FirstOrDefault(c =>
        {
            var p = c.GetParameters();
            return p.Length == 4 && p[0].ParameterType == typeof(Guid) && p[1].ParameterType == typeof(RelationType)
                   && p[2].ParameterType.IsInstanceOfType(principal) && p[3].ParameterType.IsInstanceOfType(dependent);
        }) ?? throw new InvalidDataException(
            $"{relationClass.Name} has no constructor for relation {dto.Id} between {principal.GetType().Name} and {dependent.GetType().Name}");

        var relation = (Relation)constructor.Invoke([dto.Id, type, principal, dependent]);
        foreach (var (name, value) in dto.Properties)
        {
            var property = relationClass.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property?.CanWrite != true)
                throw new InvalidDataException($"{relationClass.Name} has no settable property {name} (relation {dto.Id})");
            property.SetValue(relation, value.Deserialize(property.PropertyType, JsonOptions));
        }

        return relation;
    }

    private static IOrgEntity FindEntity(Organization org, Guid id) =>
        (IOrgEntity)org.People.GetOrDefault(id)
        ?? (IOrgEntity)org.OrgUnits.GetOrDefault(id)
        ?? (IOrgEntity)org.Appointments.GetOrDefault(id)
        ?? (IOrgEntity)org.StaffPositions.GetOrDefault(id)
        ?? (IOrgEntity)org.Procurations.GetOrDefault(id)
        ?? org.OrgGroups.GetOrDefault(id);

    private static T Find<T>(EntityCollection<T> collection, Guid id, string what) where T : class, IOrgEntity =>
        collection.GetOrDefault(id) ?? throw new InvalidDataException($"The {what} ({id}) is not in the organisation");

    private static T ParseEnum<T>(string value, string what) where T : struct, Enum =>
        Enum.TryParse<T>(value, true, out var result)
            ? result
            : throw new InvalidDataException($"'{value}' is not a valid {typeof(T).Name} ({what})");

    private static T ParseEnum<T>(string value, T @default, string what) where T : struct, Enum =>
        string.IsNullOrWhiteSpace(value) ? @default : ParseEnum<T>(value, what);
}
