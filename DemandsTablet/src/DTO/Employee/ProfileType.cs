namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Тип профиля. Values follow declaration order from 0, as in the mobile API.
    /// </summary>
    public enum ProfileType
    {
        Personal,
        Assistant,
        Substitute,
        Successor
    }
}
