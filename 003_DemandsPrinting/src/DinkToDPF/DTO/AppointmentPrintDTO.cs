namespace Demands.Printing.DinkToDPF.DTO;

public class AppointmentPrintDTO
{
    public EmployeePrintDTO Employee { get; set; }

    public string PostName { get; set; }

    /// <summary>The post name with the organization where the settings show it.</summary>
    public string FullPostName { get; set; }

    public string OrgUnitName { get; set; }
}
