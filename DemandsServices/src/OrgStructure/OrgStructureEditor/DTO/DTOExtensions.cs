/*
 * Converts organization-structure model objects (people, org units, staff positions and
 * appointments) into the view DTOs the editor displays: information lists, plates, tree nodes,
 * detail cards and list items. The larger converters are built from the smaller ones: every DTO
 * gets its id-and-type reference from ToOrgItemViewDTO, and detail cards reuse the plate and
 * information converters. The organization, the employee service and the current user are static
 * properties that are fetched again on every access, so each conversion sees what those services
 * return at that moment. Location entries block on an asynchronous search of the organization's
 * search index.
 */
using Demands.Application.View.DTO.Search;
using Demands.Common;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Services;
using Demands.Services.Extensions;
using OrgStructure.Contracts.DTO;
using OrgStructure.Model;
using OrgStructure.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
	/// <summary>
	/// Расширения DTO-объектов.
	/// </summary>
	public static class DTOExtensions
	{
		/// <summary>
		/// Сервис сотрудников.
		/// </summary>
		public static IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

		/// <summary>
		/// Получает организационную структуру.
		/// </summary>
		/// <returns>Организационная структура.</returns>
		public static Organization Org => OrgStructureOrganization.Get();

		/// <summary>
		/// Текущий пользователь, который <see cref="Person">Сотрудник</see> из <see cref="Organization">Организационной структуры</see>.
		/// </summary>
		private static Person User => Org.People[Service<IUserService>.GetInstance().User.RealEmployeeId];

		#region ToInformationDTO

		/// <param name="person"><inheritdoc cref="Person" path="self"/></param>
		internal static List<InformationItemViewDTO> ToInformationDTO(this Person person)
		{
			// Items are built in a fixed order: one per phone, then email, then location, then
			// birthday.
			var information = person
			                 .Phones
			                 .Select(x => new InformationItemViewDTO(Icon.Phone, x))
			                 .ToList();

			// AuthEmail wins whenever it is not null, and Email is used only as a fallback; if the
			// chosen value is empty, the email item is skipped entirely.
			var email = person.AuthEmail ?? person.Email;
			if (!email.IsNullOrEmpty())
			{
				information.Add(new InformationItemViewDTO(Icon.EnvelopeMail, email) { Link = $"mailto:{email}" });
			}

			if (person.Locations.Any())
			{
				// All locations are joined into one string, and that whole string is used as the
				// search pattern for the token.
				var location = person.Locations.ToSeparatedString();
				// TaskEx.RunSync makes the caller wait for the index search to finish; Token stays
				// null when the search finds nothing.
				information.Add(new InformationItemViewDTO(Icon.Location, location)
				                {
					                Token = TaskEx.RunSync(() => GetToken(location, OrgStructureSearchTokens.Person.Location))
				                });
			}

			if (person.DateOfBirth is { } dateOfBirth)
			{
				// The "d MMMM" format shows the day and month name in the current culture, with no
				// year.
				information.Add(new InformationItemViewDTO(Icon.PresentBox, $"{dateOfBirth:d MMMM}"));
			}

			return information;
		}

		/// <summary>
		/// Searches the organization's index for the term, limited to one token name and one hit
		/// per token name, and turns the first hit into a token DTO; returns null when there are no
		/// results.
		/// </summary>
		private static async Task<TokenViewDTO> GetToken(string term, string tokenDefinition)
		{
			var context = Org.GetSearchView().Index.GetSearchContext();

			var entries = await context.SearchTokens(new Cyriren.SearchEngine.SearchTokensRequest
			{
				Pattern = term,
				CountPerTokenName = 1,
				TokensNames = new[] { tokenDefinition }
			});

			// With no groups returned, there is nothing to build, so the information item gets no
			// token.
			if (entries.IsEmpty())
			{
				return null;
			}

			// The results are grouped by token definition; the first group supplies the
			// definition's name, and its first entry supplies the id and text.
			var type = entries.First().TokenDefinition;
			var entry = entries.First().First();

			return new TokenViewDTO
			{
				Id = entry.Id.ToString(),
				Text = entry.StringValue,
				Definition = new TokenDefinitionViewDTO { Name = type.Name, DisplayName = type.DisplayName }
			};
		}

		#endregion

		#region ToOrgPlateItemViewDTO

		/// <param name="appointment"><inheritdoc cref="Appointment" path="self"/></param>
		internal static OrgItemPlateViewDTO ToOrgPlateItemViewDTO(this Appointment appointment)
		{
			var orgUnit    = appointment.StaffPosition.OrgUnit;
			// The unit is placed first and its parents follow, then the sequence is reversed, so
			// the unit's own name comes last in the "/"-joined path; Union also drops any
			// duplicate units.
			var subtitle   = new[] { orgUnit }.Union(orgUnit.GetAllParentOrgUnits()).Select(x => x.Name).Reverse().ToSeparatedString("/");
			var platDto = new PlateViewDTO
			{
				Title    = appointment.StaffPosition.PostName,
				Subtitle = string.IsNullOrWhiteSpace(subtitle) ? "Нет описания" : subtitle
			};
			
			return new OrgItemPlateViewDTO
			{
				OrgItem = appointment.StaffPosition.ToOrgItemViewDTO(),
				Plate = platDto
			};
		}

		/// <param name="self"><inheritdoc cref="Person" path="self"/></param>
		internal static OrgItemPlateViewDTO ToOrgPlateItemViewDTO(this Person self)
		{
			// The subtitle is the post of the main appointment, or null when the person has no
			// main appointment.
			var platDto = new PlateViewDTO
			{
				Title    = self.GetFullName(),
				Subtitle = self.MainAppointment?.StaffPosition.PostName
			};

			return new OrgItemPlateViewDTO
			{
				OrgItem = self.ToOrgItemViewDTO(), 
				Plate = platDto
			};
		}

		/// <param name="self"><inheritdoc cref="OrgUnit" path="self"/></param>
		internal static OrgItemPlateViewDTO ToOrgPlateItemViewDTO(this OrgUnit self)
		{
			// For level-four units, the high-level unit's name is put in front of the description.
			// For example, description "X" under high-level unit "Y" gives "Y, X", and a blank
			// description gives just "Y".
			var description = self.Desription;
			if (self.Level == OrgUnitLevel.four)
			{
				description = description.IsNullOrWhiteSpace()
					              ? self.GetHiLevelOrgUnit().Name
					              : $"{self.GetHiLevelOrgUnit().Name}, {description}";
			}
			
			// A subtitle that is still blank after that step becomes "Нет описания".
			var platDto = new PlateViewDTO
			{
				Title    = self.Name,
				Subtitle = description.IsNullOrWhiteSpace() ? "Нет описания" : description
			};
			
			return new OrgItemPlateViewDTO
			{
				OrgItem = self.ToOrgItemViewDTO(), 
				Plate = platDto
			};
		}

		#endregion

		#region ToTreeItemDTO

		/// <param name="orgUnit"><inheritdoc cref="OrgUnit" path="self"/></param>
		internal static TreeItemViewDTO ToTreeItemDTO(this OrgUnit orgUnit)
		{
			// Builds the same level-four description as the plate converter above, so tree nodes
			// and plates show the same subtitle.
			var description = orgUnit.Desription;
			if (orgUnit.Level == OrgUnitLevel.four)
			{
				description = description.IsNullOrWhiteSpace()
					              ? orgUnit.GetHiLevelOrgUnit().Name
					              : $"{orgUnit.GetHiLevelOrgUnit().Name}, {description}";
			}

			// Only child units that contain at least one person are counted. A level-three unit
			// that also has unassigned staff gets one more child for them: for example, three
			// child units, two of them staffed, plus unassigned staff gives a count of 3.
			// Level-one units cannot be expanded, and only staff positions with an appointed
			// person are counted.
			var isFirstNotAssigned = orgUnit.Level == OrgUnitLevel.three && orgUnit.GetUnassignedOrgUnitStaff().Any();
			return new TreeItemViewDTO
			       {
				       OrgItem                 = orgUnit.ToOrgItemViewDTO(),
				       OrgUnitChildrenCount    = isFirstNotAssigned 
					                                 ? orgUnit.ChildOrgUnits.Count(x => x.GetAllPersons(true).Any()) + 1 
					                                 : orgUnit.ChildOrgUnits.Count(x => x.GetAllPersons(true).Any()),
				       ExpandBehavior          = orgUnit.Level == OrgUnitLevel.one ? TreeExpandBehavior.CannotExpand : TreeExpandBehavior.Collapsed,
				       StaffPositionChildrenCount = orgUnit.StaffPositions.Count(sp => sp.GetAppointedPerson() != null),
				       PlateRow =
				       {
					       new PlateViewDTO
					       {
						       Title    = orgUnit.Name,
						       Subtitle = description.IsNullOrWhiteSpace() ? "Нет описания" : description
					       }
				       }
			       };
		}

		/// <param name="self"><inheritdoc cref="OrgUnit" path="self"/></param>
		internal static TreeItemViewDTO ToUnassignedOrgUnitStaffTreeItemDTO(this OrgUnit self)
		{
			// Builds a node that stands for a unit's unassigned staff: its child count is the
			// number of those staff positions, and it expands without showing its own item.
			return new TreeItemViewDTO
			{
				OrgItem                    = self.ToOrgItemViewDTO(),
				StaffPositionChildrenCount = self.GetUnassignedOrgUnitStaff().Count,
				ExpandBehavior             = TreeExpandBehavior.ExpandedWithoutOwnItems,
				PlateRow =
				{
					new PlateViewDTO
					{
						// When the unit has child units the node reads "Остальные сотрудники" (the
						// other employees); otherwise it reads "Сотрудники".
						Title = self.ChildOrgUnits.Any() ? "Остальные сотрудники" : "Сотрудники"
					}
				}
			};
		}

		/// <param name="staffPosition"><inheritdoc cref="StaffPosition" path="self"/></param>
		/// <param name="subordinationType">Тип подчиненности.</param>
		/// <param name="showHiLevelOrgUnit">Следует ли отображать к какому подразделению пренадлежит должность.</param>
		internal static TreeItemViewDTO ToTreeItemDTO(this StaffPosition staffPosition, SubordinationType subordinationType, bool showHiLevelOrgUnit = false)
		{
			var person            = staffPosition.GetAppointedPerson();
			var directStaffSubordinates = staffPosition.GetDirectSubordinates(subordinationType);
			// ToList makes a separate list that can be changed. Removing the position's own unit
			// and all of that unit's parents leaves only the subordinate units outside that chain
			// in OrgUnitChildrenCount.
			var directOrgUnitSubordinates = staffPosition.GetDirectOrgUnitSubordinates(subordinationType).ToList();
			directOrgUnitSubordinates.Remove(staffPosition.OrgUnit);
			directOrgUnitSubordinates.RemoveRange(staffPosition.OrgUnit.GetAllParentOrgUnits());
			// Organizational subordination expands fully; any other subordination type expands
			// without org units. The second plate shows the shortest phone number and the joined
			// locations.
			return new TreeItemViewDTO
			       {
				       OrgItem                    = staffPosition.ToOrgItemViewDTO(),
				       ExpandBehavior             = subordinationType == SubordinationType.Organizational ? TreeExpandBehavior.Expanded : TreeExpandBehavior.ExpandedWithoutOrgUnits,
				       StaffPositionChildrenCount = directStaffSubordinates.Count,
				       OrgUnitChildrenCount       = directOrgUnitSubordinates.Count,
				       PlateRow =
				       {
					       new PlateViewDTO
					       {
						       // The subtitle is "Не указано" when the post name is blank.
						       // Otherwise it is the post name, followed by the high-level unit's
						       // name when showHiLevelOrgUnit is set.
						       Title    = person.GetFullName(),
						       Subtitle = staffPosition.PostName.IsNullOrWhiteSpace()
							                  ? "Не указано"
							                  : showHiLevelOrgUnit 
								                  ? $"{staffPosition.PostName}, {staffPosition.GetHiLevelOrgUnit().Name}"
								                  : staffPosition.PostName
					       },
					       new PlateViewDTO
					       {
						       Title    = person.Phones.OrderBy(x => x.Length).FirstOrDefault(),
						       Subtitle = person.Locations.ToSeparatedString()
					       }
				       }
			       };
		}

		/// <param name="self"><inheritdoc cref="Person" path="self"/></param>
		internal static TreeItemViewDTO ToTreeItemDTO(this Person self, SubordinationType subordinationType)
		{
			// A person who has not been fired and has exactly one active appointment is shown as
			// the node of their main appointment's staff position, with the high-level unit added
			// to the subtitle.
			if (!self.IsFired() && self.GetActiveAppointments().Count == 1)
			{
				return self.MainAppointment.StaffPosition.ToTreeItemDTO(subordinationType, true);
			}

			// In every other case the node stands for the person: its child count is the number of
			// active appointments, and the subtitle is null when there is no main appointment.
			var mainStaffPosition = self.MainAppointment?.StaffPosition;
			var subtitle          = mainStaffPosition == null ? null : $"{mainStaffPosition.PostName}, {mainStaffPosition.GetHiLevelOrgUnit().Name}";
			return new TreeItemViewDTO
			       {
				       OrgItem                 = self.ToOrgItemViewDTO(),
				       ExpandBehavior          = TreeExpandBehavior.ExpandedWithoutChildren,
				       StaffPositionChildrenCount = self.GetActiveAppointments().Count,
				       PlateRow =
				       {
					       new PlateViewDTO
					       {
						       Title    = self.GetFullName(),
						       Subtitle = subtitle
					       },
					       new PlateViewDTO
					       {
						       Title    = self.Phones.OrderBy(x => x.Length).FirstOrDefault(),
						       Subtitle = self.Locations.ToSeparatedString()
					       }
				       }
			       };
		}

		#endregion

		#region ToDetailsViewDTO

		/// <param name="person"><inheritdoc cref="Person" path="self"/></param>
		internal static DetailsViewDTO ToDetailsViewDTO(this Person person)
		{
			// The sticker shows an approved vacation that covers the current time, taking the
			// earliest start if several match. It appears only when both the start and the end
			// dates are set.
			PlateViewDTO? noteSticker = null;
			
			var vacation = person
			              .Vacations
			              .Where(x => x.From <= SystemTime.Now && x.To >= SystemTime.Now)
			              .Where(x => x.State == VacationState.Approved)
			              .OrderBy(x => x.From)
			              .FirstOrDefault();
			if (vacation is { From: not null, To: not null })
			{
				noteSticker = new PlateViewDTO { Title = "Отсутствует", Subtitle = $"C {vacation.From.Value:d MMMM yyyy} по {vacation.To.Value:d MMMM yyyy}" };
			}
			
			// Part-time appointments are all appointments other than the main one that have no end
			// date. Secretaries are collected from the staff positions of active appointments
			// only. Substitutors are the current substitutions for each appointment id.
			// IsInFavorites checks the current user, found in Org.People by RealEmployeeId.
			return new PersonDetailsViewDTO
			       {
				       ImageUrl = Service<IUserService>.GetInstance().GetAvatarUrlOf(EmployeeService.GetEmployee(person.Id)),
				       Title    = person.LastName,
				       Subtitle = $"{person.FirstName} {person.MiddleName}",
				       OrgItem  = person.ToOrgItemViewDTO(),
				       IsInFavorites = User.FavoritePeople.Contains(person),
				       ImageText = person.GetIconText(),
				       NoteSticker  = noteSticker,
				       Information = person.ToInformationDTO(),
				       MainAppointment    = person.MainAppointment?.ToOrgPlateItemViewDTO(),
				       PartTimeAppointments = person.Appointments.Except(person.MainAppointment).Where(x => !x.To.HasValue).Select(x => x.ToOrgPlateItemViewDTO()).ToList(),
				       Secretaries = person
				                    .Appointments
				                    .Where(x => x.IsActive())
				                    .SelectMany(x => x.StaffPosition.GetSecretaries())
				                    .Select(x => x.GetAppointedPerson())
				                    .Select(x => new OrgItemPlateViewDTO
				                       {
					                       OrgItem = x.ToOrgItemViewDTO(),
					                       Plate = new PlateViewDTO
					                               {
						                               Title    = x.GetFullName(),
						                               Subtitle = x.Phones.ToSeparatedString(", "),
					                               }
				                       })
				                    .ToList(),
				       Substitutors = person
				                     .Appointments
				                     .SelectMany(x => Org.Substitutions.GetActualForAppointment(x.Id))
				                     .Select(x => new OrgItemPlateViewDTO
				                        {
					                        OrgItem = x.Person.ToOrgItemViewDTO(),
					                        Plate = new PlateViewDTO
					                                {
						                                Title    = x.Person.GetFullName(),
						                                Subtitle = $"C {x.From:d MMMM yyyy} по {x.To:d MMMM yyyy}",
					                                }
				                        })
				                     .ToList()
			       };
		}

		/// <param name="orgUnit"><inheritdoc cref="OrgUnit" path="self"/></param>
		internal static DetailsViewDTO ToDetailsViewDTO(this OrgUnit orgUnit)
		{
			// IsIndependent is true for every level except four. Supervisors come from
			// organizational subordination and are sorted by the full name of the appointed
			// person, but each is displayed as a surname with initials plus the post name.
			return new OrgUnitDetailsViewDTO
			       {
					   ParentOrgUnit       = orgUnit.ParentOrgUnit?.ToOrgPlateItemViewDTO(),
					   Title               = orgUnit.Type,
					   Name                = orgUnit.Name,
					   Description         = orgUnit.Desription,
					   Chief               = orgUnit.Chief.GetAppointedPerson()?.ToOrgPlateItemViewDTO(),
					   IsIndependent       = orgUnit.Level != OrgUnitLevel.four,
					   Supervisions        = orgUnit
					                        .GetSupervisors(SubordinationType.Organizational)
					                        .OrderBy(x => x.GetAppointedPerson().GetFullName())
					                        .Select(x => new PlateRowViewDTO
					                                {
						                                Value = { new PlateViewDTO
						                                         {
							                                         Title    = x.GetAppointedPerson().GetLastNameWithInitials(),
							                                         Subtitle = x.PostName
						                                         }
						                                }
					                                })
					                        .ToList(),
					   OrgItem             = orgUnit.ToOrgItemViewDTO(),
					   IsInFavorites       = User.FavoriteOrgUnits.Contains(orgUnit),
			       };
		}

		/// <param name="self"><inheritdoc cref="StaffPosition" path="self"/></param>
		internal static DetailsViewDTO ToDetailsViewDTO(this StaffPosition self)
		{
			// Local helpers that build one-plate rows: a staff position shows its holder and post,
			// and an org unit shows its name and its chief, or a null subtitle when the chief post
			// is vacant.
			PlateRowViewDTO ToStaffPositionPlateRow(StaffPosition staffPosition)
			{
				return new PlateRowViewDTO
				       {
					       Value =
					       {
						       new PlateViewDTO
						       {
							       Title    = staffPosition.GetAppointedPerson().GetLastNameWithInitials(),
							       Subtitle = staffPosition.PostName
						       }
					       }
				       };
			}
			
			PlateRowViewDTO ToOrgUnitPlateRow(OrgUnit orgUnit)
			{
				return new PlateRowViewDTO
				       {
					       Value =
					       {
						       new PlateViewDTO
						       {
							       Title    = orgUnit.Name,
							       Subtitle = orgUnit.Chief.GetAppointedPerson()?.GetLastNameWithInitials()
						       }
					       }
				       };
			}

			// Units not at level four list their direct supervisors. Level-four units list every
			// supervisor that belongs to the same high-level unit as this position. Either list is
			// reversed before it is displayed.
			var supervisors = self.OrgUnit.Level != OrgUnitLevel.four
				                  ? self.GetDirectSupervisors().AsEnumerable()
				                  : self.GetSupervisors().Where(x => x.GetHiLevelOrgUnit() == self.GetHiLevelOrgUnit());
			
			// Subordinates are the direct subordinate units that contain at least one person,
			// sorted by the Priority mode.
			return new StaffPositionDetailsViewDTO
			       {
				       Title      = "Должность",
				       PostName   = self.PostName,
				       OrgUnitName = self.OrgUnit.GetFullName(),
				       PersonId   = self.GetAppointedPerson()?.Id,
				       Supervisions = supervisors
				                     .Reverse()
				                     .Select(ToStaffPositionPlateRow)
				                     .ToList(),
				       Subordinates = self
				                     .GetDirectOrgUnitSubordinates()
				                     .Where(x => x.GetAllPersons(true).Any())
				                     .OrderByDefault(OrganizationSortingMode.Priority)
				                     .Select(ToOrgUnitPlateRow)
				                     .ToList()
			       };
		}

		#endregion

		/// <param name="self"><inheritdoc cref="Person" path="self"/></param>
		internal static ListItemViewDTO ToListItemViewDTO(this Person self)
		{
			// The avatar URL is resolved through the employee record with the person's id. The two
			// plates are name with main post, and shortest phone with joined locations, as in the
			// tree nodes.
			return new ListItemViewDTO
			{
				ImageUrl  = Service<IUserService>.GetInstance().GetAvatarUrlOf(EmployeeService.GetEmployee(self.Id)),
				ImageText = self.GetIconText(),
				OrgItem   = self.ToOrgItemViewDTO(),
				PlateRow = { 
					new PlateViewDTO
					{
						Title    = self.GetFullName(),
						Subtitle = self.MainAppointment?.StaffPosition.PostName
					},
					new PlateViewDTO
					{
						Title    = self.Phones.OrderBy(x => x.Length).FirstOrDefault(),
						Subtitle = self.Locations.ToSeparatedString()
					}
				}
			};
		}

		/// <param name="self"><inheritdoc cref="OrgUnit" path="self"/></param>
		internal static ListItemViewDTO ToListItemViewDTO(this OrgUnit self)
		{
			// The image text is the unit's number, or null when the unit has no number; the
			// subtitle is the chief's surname with initials, or null when the chief post is
			// vacant.
			return new ListItemViewDTO
			{
				ImageText = self.Number?.ToString(),
				OrgItem   = self.ToOrgItemViewDTO(),
				PlateRow = { 
					new PlateViewDTO
					{
						Title    = self.GetFullName(),
						Subtitle = self.Chief.GetAppointedPerson()?.GetLastNameWithInitials()
					}
				}
			};
		}

		/// <summary>
		/// The OrgItem references below carry only an id and a type; the client uses that pair to
		/// refer back to the model object.
		/// </summary>
		internal static OrgItemViewDTO ToOrgItemViewDTO(this Person self)
		{
			return new OrgItemViewDTO
			{
				Id   = self.Id,
				Type = OrgItemType.Person
			};
		}

		internal static OrgItemViewDTO ToOrgItemViewDTO(this OrgUnit self)
		{
			return new OrgItemViewDTO
			{
				Id   = self.Id,
				Type = OrgItemType.OrgUnit
			};
		}

		internal static OrgItemViewDTO ToOrgItemViewDTO(this StaffPosition self)
		{
			return new OrgItemViewDTO
			{
				Id   = self.Id,
				Type = OrgItemType.StaffPosition
			};
		}

		/// <summary>
		/// The "is var" patterns always match and only bind locals. An empty first name gives an
		/// empty string; otherwise the result is the first letter of the first name plus the first
		/// letter of the middle name, if there is one. For example, "Anna" with middle name
		/// "Olegovna" gives "AO", and "Anna" with no middle name gives "A".
		/// </summary>
		internal static string GetIconText(this Person self) =>
			self.FirstName is var firstName && firstName.IsNullOrEmpty()
				? string.Empty
				: $"{firstName[0]}{(self.MiddleName is var middleName && middleName.IsNullOrEmpty() ? string.Empty : middleName[0].ToString())}";
	}
}
