/*
 * Photo sizes numbered by declaration order, not by the number in their names: Ps94 = 8 follows
 * Ps160 = 7, so comparing values does not order sizes, and PsOriginal is 27.
 */
using BRIRENEX.Cloud.Picasa;

namespace BRIRENEX.Cloud.Picasa {

    public enum PicasaPhotoSize {
        Ps32,
        Ps48,
        Ps64,
        ps72,
        Ps104,
        Ps144,
        Ps150,
        Ps160,
        Ps94,
        Ps110,
        Ps128,
        Ps200,
        Ps220,
        Ps288,
        Ps320,
        Ps400,
        Ps512,
        Ps576,
        Ps640,
        Ps720,
        Ps800,
        Ps912,
        Ps1024,
        Ps1152,
        Ps1280,
        Ps1440,
        Ps1600,
        PsOriginal
    }
}
