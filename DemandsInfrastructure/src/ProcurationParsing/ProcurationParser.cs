/*
 * Reads an XML power-of-attorney document and turns it into Procuration entities linked to known
 * organizations and employees. Parse(Stream) loads the XML, the private Parse extracts a
 * ProcurationDTO through namespace-qualified XPath queries, and Convert resolves that DTO into
 * entities through the org-unit and employee services. Any failure along this path is logged and
 * results in an empty collection instead of an exception.
 */
using Demands.Application;
using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.Extensions.Logging;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Demands.Infrastructure.ProcurationParsing
{
  public class ProcurationParser : IProcurationParser
  {
    private readonly IEmployeeService _employeeService;
    private readonly IOrgUnitService _orgUnitService;
    private readonly ILogger<ProcurationParser> _logger;
    /// <summary>
    /// Missing required attributes, malformed XML, date format errors and ambiguous employee
    /// matches all throw inside the try block and end in the catch, which returns an empty array.
    /// </summary>
    public IReadOnlyCollection<Procuration> Parse(Stream stream)
    {
      try
      {
        var xmlDoc  = new XmlDocument();
        xmlDoc.Load(stream);

        var dto     = Parse(xmlDoc);
        return Convert(dto);
      }
      catch (Exception ex)
      {
        _logger.LogWarning(ex, "Can not parse procuration");
        return Array.Empty<Procuration>();
      }
    }

    private ProcurationDTO Parse(XmlDocument xmlDoc)
    {
      // The document elements sit in a namespace, so every XPath step uses the "x" prefix bound
      // here.
      var ns = new XmlNamespaceManager(xmlDoc.NameTable);
      ns.AddNamespace("x", "urn://x-artefacts/EMCHD_1");

      var dto       = new ProcurationDTO();
      var xmlSvDov  = xmlDoc.SelectSingleNode("/x:Доверенность/x:Документ/x:Довер/x:СвДов", ns);
      // A required attribute that is absent makes .Value throw; optional ones such as the internal
      // number use ?. and stay null.
      dto.Number    = xmlSvDov.Attributes["НомДовер"].Value;
      dto.InternalNumber = xmlSvDov.Attributes["ВнНомДовер"]?.Value;

      // Only proxy, granter and authority nodes with the given type attribute values are selected;
      // other types are ignored without error.
      var proxies   = xmlDoc.SelectNodes("/x:Доверенность/x:Документ/x:Довер/x:СвУпПред[@ТипПред='3']/x:Пред/x:СведФизЛ", ns);
      foreach (XmlNode i in proxies)
      {
        var xmlName = i["СведФЛ"]["ФИО"];
        var proxy   = new ProcurationProxyDTO
        {
          Snils     = i.Attributes["СНИЛС"].Value,
          LastName  = xmlName.Attributes["Фамилия"].Value,
          FirstName = xmlName.Attributes["Имя"].Value,
          MiddleName= xmlName.Attributes["Отчество"]?.Value
        };
        dto.Proxies.Add(proxy);
      }

      var granters  = xmlDoc.SelectNodes("/x:Доверенность/x:Документ/x:Довер/x:СвДоверит[@ТипДоверит='1']/x:Доверит/x:РосОргДовер/x:СвРосОрг", ns);
      foreach (XmlNode i in granters)
      {
        var granter   = new ProcurationGranterDTO
        {
          Inn         = i.Attributes["ИННЮЛ"].Value,
          Kpp         = i.Attributes["КПП"].Value
        };
        dto.Granters.Add(granter);
      }

      dto.IssueDate       = DateTime.ParseExact(xmlSvDov.Attributes["ДатаВыдДовер"].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
      // When the term attribute is absent, expiration defaults to exactly one year after the issue
      // date.
      dto.ExpirationDate  = xmlSvDov.Attributes["СрокДейст"] == null ? dto.IssueDate.AddYears(1) : DateTime.ParseExact(xmlSvDov.Attributes["СрокДейст"].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);

      var authorities     = xmlDoc.SelectNodes("/x:Доверенность/x:Документ/x:Довер/x:СвПолн[@ТипПолн='1']/x:МашПолн", ns);
      foreach (XmlNode i in authorities)
      {
        var authority     = new ProcurationAuthorityDTO
        {
          Code            = i.Attributes["КодПолн"].Value,
          Description     = i.Attributes["НаимПолн"].Value
        };

        dto.Authorities.Add(authority);
      }

      return dto;
    }

    /// <summary>
    /// Produces one procuration for each granter-proxy pair: 2 granters and 3 proxies give 6
    /// entries. No granters or no proxies gives an empty list. Each entry receives its own copy of
    /// the authorities list.
    /// </summary>
    private List<Procuration> Convert(ProcurationDTO dto)
    {
      var procurations    = new List<Procuration>();
      foreach (var granterDto in dto.Granters)
      {
        var organization    = GetOrganization(granterDto);
        foreach (var proxyDto in dto.Proxies)
        {
          var procuration     = new Procuration
          {
            Number            = dto.Number,
            InternalNumber    = dto.InternalNumber,
            IssueDate         = dto.IssueDate,
            ExpirationDate    = dto.ExpirationDate,
            GranterOrganization = organization,
            Granter           = GetGranterEmployee(organization),
            Proxy             = GetProxyEmployee(proxyDto),
            Authorities       = dto.Authorities.Select(x => new ProcurationAuthority
            {
              Code            = x.Code,
              Description     = x.Description
            }).ToList()
          };

          procurations.Add(procuration);
        }
      }

      return procurations;
    }

    private OrgUnit GetOrganization(ProcurationGranterDTO dto) => _orgUnitService.GetOrganization(dto.Inn, dto.Kpp);
    /// <summary>
    /// Virtual so that derived parsers can resolve the granter employee; this base class always
    /// leaves it null.
    /// </summary>
    protected virtual Employee GetGranterEmployee(OrgUnit organization) => null;
    /// <summary>
    /// A match needs an equal SNILS, case-insensitive equality on all three name parts and an
    /// active main appointment. No match yields null, and more than one match makes SingleOrDefault
    /// throw, which empties the whole parse result.
    /// </summary>
    private Employee GetProxyEmployee(ProcurationProxyDTO dto)
    {
      return _employeeService.GetAll()
        .Where(x => x.Snils == dto.Snils)
        .Where(x => x.LastName.Equals(dto.LastName, StringComparison.CurrentCultureIgnoreCase))
        .Where(x => x.FirstName.Equals(dto.FirstName, StringComparison.CurrentCultureIgnoreCase))
        .Where(x => x.MiddleName.Equals(dto.MiddleName, StringComparison.CurrentCultureIgnoreCase))
        .Where(x => x.MainAppointment?.IsActive == true)
        .SingleOrDefault();
    }

    public ProcurationParser(IEmployeeService employeeService,
                              IOrgUnitService orgUnitService,
                              ILogger<ProcurationParser> logger)
    {
      _employeeService    = employeeService;
      _orgUnitService     = orgUnitService;
      _logger             = logger;

      // Registers the legacy code-page encodings so that XmlDocument.Load can read files declaring
      // a non-Unicode encoding.
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }
  }

}
