namespace Demands.Printing.DinkToDPF.DTO;

public class AppointmentPrintDTO
{
    /// <summary>The post name with the organization where the settings show it.</summary>
    public string FullPostName { get; set; }

    public string OrgUnitName { get; set; }
}
