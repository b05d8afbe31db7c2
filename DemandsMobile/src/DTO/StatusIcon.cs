/*
 * Each icon name maps to a fixed integer, and from ArrowRight on every member states its number
 * explicitly.
 */
namespace Demands.Mobile.DTO
{
    /// <summary>
    /// The first fifteen members are numbered 0 to 14 by position. Values 15 and 16 are unused, and
    /// later members are pinned from 17.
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
        Shield = 28,
        /// <summary>
        /// ArrorwLeft is a second name for ArrowLeft with the same value, 23, so the two compare
        /// equal, and turning 23 back into a name may give either one.
        /// </summary>
        ArrorwLeft = ArrowLeft,
        /// <summary>
        /// Because it is pinned, Empty takes 29 instead of continuing from the alias, which would
        /// give 24 and clash with KeyLeft.
        /// </summary>
        Empty = 29,
        Envelope = 30,
        EnvelopeCheck = 31,
        EnvelopeOffline = 32,
        NoteCheck = 33,
        NoteList = 34,
        NoteOffline = 35,
        PenSign = 36,
        PlusSquare = 37,
        Send = 38,
        Speaker = 39,
        SquareEdit = 40,
        Unlock = 41,
        Upload = 42,
        UserCheck = 43
    }
}
