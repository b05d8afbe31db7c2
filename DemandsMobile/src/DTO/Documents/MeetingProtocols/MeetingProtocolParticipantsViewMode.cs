namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    /// <summary>
    /// Режим отображения участников протокола совещания
    /// </summary>
    public enum MeetingProtocolParticipantsViewMode
    {
        /// <summary>
        /// В формате таблицы
        /// </summary>
        Table,
        /// <summary>
        /// В формате строки
        /// </summary>
        Inline
    }
}
