/*
 * Fills Russian activity texts with actor names, the polite "you" form and gender-dependent verb
 * endings. ProcessHistoryTemplate compares a receiver with the acting employee and the employee
 * acted for, then picks the "[author]" wording and the "[ending]"/"[ending2]" forms. Format fills
 * name placeholders, each by index or by range with an optional case letter, then "[eN]" ending
 * placeholders, from an actors array of employees, profiles, appointments, org units or strings.
 * GetProfileActorName and GetProfileEnding repeat the same five-way comparison for profiles inside
 * Format. Both paths finish by collapsing ".." into "." on the built text.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Application.ActivityTextEngine
{
    public class ActivityTextEngine : IActivityTextEngine
    {
        /// <summary>
        /// Matches "[2]", a range "[1-3]", "[-2]" or "[1-]", each optionally followed by ":" and
        /// one Latin or Cyrillic case letter, as in "[0:d]" for actor 0 in the dative; "[-]" and
        /// "[0:]" also match, and "[-]" captures neither bound, so Format leaves it in the text.
        /// </summary>
        private readonly Regex _actorRegex = new Regex(@"\[((?<actor>\d+)|((?<startActor>\d+)?-(?<endActor>\d+)?))(:(?<declense>[ngdaipирдвтп])?)?\]", RegexOptions.Compiled);
        /// <summary>
        /// Matches "[e0]" or "[e0:2]"; the variant is a single digit and Format treats its absence
        /// as variant 1.
        /// </summary>
        private readonly Regex _endingRegex = new Regex(@"\[e(?<actor>\d+)(:(?<variant>\d))?\]", RegexOptions.Compiled);

        /// <summary>
        /// Resolved from the service locator on every access rather than held in a field.
        /// </summary>
        protected IDeclensionService Declension { get { return Service<IDeclensionService>.GetInstance(); } }

        /// <summary>
        /// Picks one of five wordings for "[author]" by comparing receiver, author and realAuthor
        /// with ==, and pairs each wording with endings that agree either with the plural "Вы" or
        /// with realAuthor's gender. For example, when receiver and realAuthor are the same
        /// employee and author differs, the text gets "Вы от имени" plus the author's genitive name
        /// and the "и"/"ись" endings.
        /// </summary>
        public string ProcessHistoryTemplate(
            string template,
            Employee realAuthor,
            Employee author,
            Employee receiver)
        {
            StringBuilder builder = new StringBuilder(template);

            //если реципиент - автор для реального автора и имеем обращение от второго лица
            if (receiver == realAuthor && receiver == author) {
                builder.Replace("[author]", "Вы");
                // Passing no gender gives the plural endings that agree with "Вы".
                ReplaceEndings(builder);
            }
            //если имеем в виду от всех 3 лиц (и отправитель делегат)
            else if (receiver != author && receiver != realAuthor && author != realAuthor)
            {
                // Only the represented author goes into the genitive after "от имени"; the endings
                // follow realAuthor, who performed the action.
                builder.Replace("[author]", $"{realAuthor.GetLastNameWithInitials()} от имени {Declension.LastNameWithInitials(author, DeclensionCase.Genitive)}");
                ReplaceEndings(builder, realAuthor.Gender);
            }
            //если реципиент - автор и от второго лица и есть действующий сотрудник от которого произошло действие (делегат в должности)
            else if (receiver == author && receiver != realAuthor)
            {
                builder.Replace("[author]", $"{realAuthor.GetLastNameWithInitials()} от вашего имени");
                ReplaceEndings(builder, realAuthor.Gender);
            }
            //если оба лица реальные и реципиент - автор от второго лица, на автор <> действующий сотрудник (делегат в должности)
            else if (receiver != author && receiver == realAuthor)
            {
                builder.Replace("[author]", $"Вы от имени {Declension.LastNameWithInitials(author, DeclensionCase.Genitive)}");
                ReplaceEndings(builder);
            }
            //если автор реальным автором является
            else if (receiver != author && receiver != realAuthor && author == realAuthor)
            {
                builder.Replace("[author]", $"{realAuthor.GetLastNameWithInitials()}");
                ReplaceEndings(builder, realAuthor.Gender);
            }

            // Removes a doubled period left when an inserted value ending in a period meets a
            // period in the template; StringBuilder.Replace works in one pass, so "..." becomes
            // "..", not ".".
            builder.Replace("..", ".");
            return builder.ToString();
        }

        /// <summary>
        /// For Reader and Chairman profiles both roles are RealEmployee, so the "on behalf of"
        /// wordings cannot arise; other profile types use Employee as the author.
        /// </summary>
        public string ProcessHistoryTemplate(
            string template, 
            Profile authorProfile,
            Employee receiver)
        {
            var realAuthor = authorProfile.RealEmployee;
            var author = (authorProfile.Type == ProfileType.Reader || authorProfile.Type == ProfileType.Chairman) ? authorProfile.RealEmployee : authorProfile.Employee;

            return ProcessHistoryTemplate(template, realAuthor, author, receiver);
        }

        /// <summary>
        /// Only fills "[ending]" and "[ending2]" from the employee's gender; "[author]" is left in
        /// place.
        /// </summary>
        public string ProcessPrintTemplate(
            string template,
            Employee employee
            )
        {
            var builder = new StringBuilder(template);
            ReplaceEndings(builder, employee.Gender);
            return builder.ToString();
        }

        

        /// <summary>
        /// With no viewer, no actor is rendered as "Вы" and endings take the gendered forms.
        /// </summary>
        public string Format(string template, params object[] actors)
        {
            return Format(template, null, actors);
        }

        /// <summary>
        /// Matches come from the original template while replacements go into the builder, and each
        /// Replace swaps every copy of the matched text, so a placeholder repeated in the template
        /// is filled by its first match and later matches find nothing left. An index beyond the
        /// actors array throws from the array access.
        /// </summary>
        public string Format(string template, Employee viewer, params object[] actors)
        {
            var builder = new StringBuilder(template);
            var matches = _actorRegex.Matches(template);
            foreach (Match match in matches)
            {
                DeclensionCase? declensionCase = null;
                if (match.Groups["declense"].Success)
                {
                    // The group sits in an optional, unrepeated part of the pattern, so it holds
                    // at most one capture and Single does not fail here.
                    var letter = match.Groups["declense"].Captures.Single().Value;
                    declensionCase = GetDeclensionCase(letter);
                }

                if (match.Groups["actor"].Success)
                {
                    var actorIndex = int.Parse(match.Groups["actor"].Captures.Single().Value);
                    var actor = actors[actorIndex];
                    builder.Replace(match.Value, GetActorName(actor, declensionCase, viewer));
                }
                else if (match.Groups["startActor"].Success || match.Groups["endActor"].Success)
                {
                    // Range bounds default to the whole array and the end is exclusive: with four
                    // actors "[1-3]" joins actors 1 and 2, and "[1-]" joins actors 1 to 3.
                    var startActor = 0;
                    var endActor = actors.Length;
                    if (match.Groups["startActor"].Success)
                    {
                        startActor = int.Parse(match.Groups["startActor"].Captures.Single().Value);
                    }
                    if (match.Groups["endActor"].Success)
                    {
                        endActor = int.Parse(match.Groups["endActor"].Captures.Single().Value);
                    }

                    // Names in a range are built without the viewer, so a range never renders
                    // anyone as "Вы"; ToSeparatedString joins them with ", ".
                    var names = actors[startActor..endActor].Select(x => GetActorName(x, declensionCase)).ToSeparatedString(", ");

                    builder.Replace(match.Value, names);
                }
            }

            // Endings are filled after names, from the same actors array and with the same
            // replacement of every copy.
            var endingMatches = _endingRegex.Matches(template);
            foreach (Match match in endingMatches)
            {
                var ending = 1;
                if (match.Groups["variant"].Success)
                {
                    ending = int.Parse(match.Groups["variant"].Captures.Single().Value);
                }

                var actorIndex = int.Parse(match.Groups["actor"].Captures.Single().Value);
                var actor = actors[actorIndex];
                
                // For example "[e0:2]" with actor 0 a woman who is not the viewer becomes "ась".
                builder.Replace(match.Value, GetEnding(actor, ending, viewer));
            }

            builder.Replace("..", ".");
            return builder.ToString();
        }

        /// <summary>
        /// Appointments defer to their Employee; org units, strings, null and other types give no
        /// ending.
        /// </summary>
        private string GetEnding(object actor, int variant, Employee viewer = null)
        {
            if (actor is Employee employee)
            {
                return GetEmployeeEnding(employee, variant, viewer);
            }
            if (actor is Profile profile)
            {
                return GetProfileEnding(profile, variant, viewer);
            }
            if (actor is Appointment appointment)
            {
                return GetEmployeeEnding(appointment.Employee, variant, viewer);
            }
            return string.Empty;
        }

        /// <summary>
        /// Variants 1 and 2 use the plural "и"/"ись" when the employee is the viewer and otherwise
        /// the masculine or feminine form; variant 3 ignores the viewer. Any other digit the regex
        /// admits, such as "[e0:4]", throws.
        /// </summary>
        private string GetEmployeeEnding(Employee employee, int variant, Employee viewer = null)
        {
            switch (variant)
            {
                case 1:
                    return employee != viewer ? (employee.Gender == Gender.Man ? "" : "а") : "и";
                case 2:
                    return employee != viewer ? (employee.Gender == Gender.Man ? "ся" : "ась") : "ись";
                case 3:
                    return employee.Gender == Gender.Man ? "ым" : "ой";
                default:
                    throw new ArgumentOutOfRangeException(nameof(variant));
            }
        }

        /// <summary>
        /// Follows the same five cases as ProcessHistoryTemplate, always taking the ending from
        /// RealEmployee; the viewer is forwarded only in the branches where it equals RealEmployee,
        /// so only the real actor sees the plural form.
        /// </summary>
        private string GetProfileEnding(Profile profile, int variant, Employee viewer = null)
        {
            var author = profile.Employee;
            var realAuthor = profile.RealEmployee;
            if (viewer == realAuthor && viewer == author)
            {
                return GetEmployeeEnding(realAuthor, variant, viewer);
            }
            if (viewer != author && viewer != realAuthor && author != realAuthor)
            {
                return GetEmployeeEnding(realAuthor, variant);
            }
            if (viewer == author && viewer != realAuthor)
            {
                return GetEmployeeEnding(realAuthor, variant);
            }
            if (viewer != author && viewer == realAuthor)
            {
                return GetEmployeeEnding(realAuthor, variant, viewer);
            }
            return GetEmployeeEnding(realAuthor, variant);
        }


        /// <summary>
        /// A missing case defaults to nominative for every type except strings, which are then
        /// returned unchanged; org units, and strings given a case, go through phrase declension,
        /// and null or unknown actors give an empty string.
        /// </summary>
        private string GetActorName(object actor, DeclensionCase? declensionCase, Employee viewer = null)
        {
            if (actor is Employee employee)
            {
                return GetEmployeeActorName(employee, declensionCase ?? DeclensionCase.Nominative, viewer);
            }
            if (actor is Profile profile)
            {
                return GetProfileActorName(profile, declensionCase ?? DeclensionCase.Nominative, viewer);
            }
            if (actor is OrgUnit orgUnit)
            {
                return Language.Declension.Phrase(orgUnit.DisplayName, declensionCase ?? DeclensionCase.Nominative, false);
            }
            if (actor is Appointment appointment)
            {
                return GetEmployeeActorName(appointment.Employee, declensionCase ?? DeclensionCase.Nominative, viewer);
            }
            if (actor is string str)
            {
                if (declensionCase == null)
                {
                    return str;
                }
                return Language.Declension.Phrase(str, declensionCase.Value, false);
            }

            return String.Empty;
        }

        /// <summary>
        /// The viewer is shown as the polite "you" in the requested case instead of by name.
        /// </summary>
        private string GetEmployeeActorName(Employee employee, DeclensionCase declensionCase, Employee viewer = null)
        {
            if (viewer != employee)
            {
                return Language.Declension.LastNameWithInitials(employee, declensionCase);
            }
            return You(declensionCase);
        }

        /// <summary>
        /// Outside the nominative only the represented Employee is named or addressed, with no "on
        /// behalf of" phrase; the nominative repeats the five wordings of ProcessHistoryTemplate.
        /// </summary>
        private string GetProfileActorName(Profile profile, DeclensionCase declensionCase, Employee viewer = null)
        {
            var author = profile.Employee;
            var realAuthor = profile.RealEmployee;
            if (declensionCase != DeclensionCase.Nominative)
            {
                if (viewer != author)
                {
                    return Language.Declension.LastNameWithInitials(author, declensionCase);
                }
                return You(declensionCase);
            }

            if (viewer == realAuthor && viewer == author)
            {
                return "Вы";
            }
            
            if (viewer != author && viewer != realAuthor && author != realAuthor)
            {
                var authorName = Declension.LastNameWithInitials(author, DeclensionCase.Genitive);
                return $"{realAuthor.GetLastNameWithInitials()} от имени {authorName}";
            }
            if (viewer == author && viewer != realAuthor)
            {
                return $"{realAuthor.GetLastNameWithInitials()} от вашего имени";
            }
            if (viewer != author && viewer == realAuthor)
            {
                var authorName = Declension.LastNameWithInitials(author, DeclensionCase.Genitive);
                return $"Вы от имени {authorName}";
            }
            return realAuthor.GetLastNameWithInitials();
        }

        /// <summary>
        /// Each case is keyed by one Latin and one Cyrillic letter, the same letter set _actorRegex
        /// accepts; anything else throws.
        /// </summary>
        private DeclensionCase GetDeclensionCase(string declensionCaseLetter)
        {
            switch (declensionCaseLetter)
            {
                case "n":
                case "и":
                    return DeclensionCase.Nominative;
                case "g":
                case "р":
                    return DeclensionCase.Genitive;
                case "d":
                case "д":
                    return DeclensionCase.Dative;
                case "a":
                case "в":
                    return DeclensionCase.Accusative;
                case "i":
                case "т":
                    return DeclensionCase.Instrumental;
                case "p":
                case "п":
                    return DeclensionCase.Prepositional;
                default:
                    throw new ArgumentOutOfRangeException(nameof(declensionCaseLetter));
            }
        }

        /// <summary>
        /// The prepositional form carries its own "о", so a ":p" placeholder yields the preposition
        /// as well.
        /// </summary>
        private string You(DeclensionCase declensionCase)
        {
            switch (declensionCase)
            {
                case DeclensionCase.Nominative:
                    return "Вы";
                case DeclensionCase.Genitive:
                    return "вас";
                case DeclensionCase.Dative:
                    return "вам";
                case DeclensionCase.Accusative:
                    return "вас";
                case DeclensionCase.Instrumental:
                    return "вами";
                case DeclensionCase.Prepositional:
                    return "о вас";
                default:
                    throw new ArgumentOutOfRangeException(nameof(declensionCase));
            }
        }


        /// <summary>
        /// A null gender selects the plural forms "и" and "ись" used with "Вы"; otherwise Man gives
        /// "" and "ся", and any other gender gives "а" and "ась".
        /// </summary>
        private StringBuilder ReplaceEndings(StringBuilder builder, Gender? gender = null)
        {
            if (gender != null)
            {
                return builder
                    .Replace("[ending]", gender == Gender.Man ? "" : "а")
                    .Replace("[ending2]", gender == Gender.Man ? "ся" : "ась");
            }

            return builder
                .Replace("[ending]", "и")
                .Replace("[ending2]", "ись");
        }

        
        
        /// <summary>
        /// Always passes a gender, so the plural forms never come out of this overload.
        /// </summary>
        public string ReplaceEndings(string source, Gender gender)
        {
            var builder = new StringBuilder(source);
            return ReplaceEndings(builder, gender).ToString();
        }
        
    }
}
