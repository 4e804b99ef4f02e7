/*
 * Message priority uses explicit values 0 to 3; in MessageSound, Default = 0 and each later member
 * counts up by one.
 */
namespace BRIRENEX.Cloud.PushOver {

    public enum MessagePriority {
        None = 0,
        Quiet = 1,
        HighPriority = 2,
        Confirmation = 3
    }

    public enum MessageSound {
        Default = 0,
        Bike,
        Bugle,
        CashRegister,
        Classical,
        Cosmic,
        Falling,
        Gamelan,
        Incoming,
        Intermission,
        Magic,
        Mechanical,
        PianoBar,
        Siren,
        SpaceAlarm,
        TugBoat,
        Alien,
        Climb,
        Persistent,
        Echo,
        UpDown,
        /// <summary>
        /// Declared last, so None is 21, not zero.
        /// </summary>
        None,
    }
}
