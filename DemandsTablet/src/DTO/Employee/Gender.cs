namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Пол сотрудника
    /// </summary>
    public enum Gender
    {
        Male,
        Female,
    }
}
