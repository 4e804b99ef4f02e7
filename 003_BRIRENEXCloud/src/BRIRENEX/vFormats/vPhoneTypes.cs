using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// The TEL types; each name, upper-cased, is the vCard token.
    /// </summary>
    [Flags]
    public enum vPhoneTypes
    {
        None = 0,
        Home = 1,
        Work = 2,
        Cell = 4,
        Voice = 8,
        Fax = 16,
        Pager = 32,
        Msg = 64,
        Bbs = 128,
        Modem = 256,
        Car = 512,
        Isdn = 1024,
        Video = 2048,
        Pcs = 4096,
        Pref = 8192,
        Text = 16384,
        Textphone = 32768
    }
}
