namespace Demands.Mobile.DTO.Signatures.Acquaintances
{

    ///// <summary>
    ///// Состояние ознакомления на основе состояния его этапов
    ///// </summary>
    public enum AcquaintanceState
    {
        ///// <summary>
        ///// Начат
        ///// </summary>
        Started,
        ///// <summary>
        ///// Выполнен
        ///// </summary>
        Acquainted,
        ///// <summary>
        ///// Еще не начат
        ///// </summary>
        NotStarted
    }

}
