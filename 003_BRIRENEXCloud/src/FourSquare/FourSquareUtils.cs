/*
 * Declares the FourSquare component interface, which has its own settable Parent instead of
 * extending ICloudComponent, and FourSquare option enums.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.FourSquare
{
    public interface IFourSquareComponent 
    {
        object Parent { get; set; }
        FourSquare FourSquare { get; }
    }

    public enum FourSquareGender
    {
        Female,
        Male,
        Undefined
    }
    
    public enum FourSquareSpecial
    {
        Mayor,
        Count,
        Frequency,
        Regular,
        Friends,
        Swarm,
        Flash,
        Other
    }

    public enum FourSquareSort
    {
        Recent,
        Popular,
        Friends
    }

    /// <summary>
    /// Original is 0 and the sizes follow in ascending order, so default(FourSquareSize) is
    /// Original.
    /// </summary>
    public enum FourSquareSize
    {
        Original,
        S36px,
        S100px,
        S300px,
        S500px
    }

    public enum FourSquareIsOpen
    {
        Open,
        Closed,
        Unknown
    }
}
