namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Иконка статуса слота подписи; the same numbering as the mobile API (15 and 16 unused).
    /// </summary>
    public enum StatusIcon
    {
        Eye,
        Clip,
        StructureCirclesNodeRight,
        StructureCirclesNodeClosed,
        Message,
        WatchTimer,
        StructureCircles,
        StructureCirclesConnected,
        Tick,
        Cross,
        Watch,
        TickInsideCircle,
        Pencil,
        Circle,
        FountainPen,
        ArrowRight = 17,
        FlagRight = 18,
        FlagLeft = 19,
        FullTurnLeft = 20,
        FullTurnRight = 21,
        PlusInsideCircle = 22,
        ArrowLeft = 23,
        KeyLeft = 24,
        Person = 25,
        ExclamationMarkInsideCircle = 26,
        Download = 27,
        Shield = 28
    }
}
