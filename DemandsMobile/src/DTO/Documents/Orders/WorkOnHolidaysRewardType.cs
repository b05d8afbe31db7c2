namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Уровень вознаграждения за привлечение работника к работе в выходной день
    /// </summary>
    public enum WorkOnHolidaysRewardType
    {
        /// <summary>
        /// В одинарном размере – сверх его должностного оклада
        /// </summary>
        Money,
        /// <summary>
        /// В одинарном размере – с последующим днем отдыха
        /// </summary>
        DayOff
    }
}
