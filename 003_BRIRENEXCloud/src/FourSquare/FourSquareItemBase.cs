/*
 * Base class that lets a deserialized result reach the FourSquare component that requested it, by
 * walking Parent links set through IFourSquareComponent.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.FourSquare
{
    [Serializable]
    [DataContract]
    public abstract class FourSquareItemBase : IFourSquareComponent
    {

        /// <summary>
        /// Protected here and reached publicly only through the explicit interface member, which
        /// SetParent uses.
        /// </summary>
        protected object Parent { get; set; }
        object  IFourSquareComponent.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }


        protected FourSquare FourSquare
        {
            get
            {
                object topDown = Parent;
                // Follows Parent from object to object until one is a FourSquare. It stops with
                // null when a link is null or an object does not implement IFourSquareComponent.
                while (topDown != null)
                {
                    if (topDown is FourSquare)
                    {
                        return (FourSquare)topDown;
                    }

                    topDown = topDown is IFourSquareComponent ? ((IFourSquareComponent)topDown).Parent : null;
                }

                return null;
            }
        }
        FourSquare IFourSquareComponent.FourSquare
        {
            get { return FourSquare; }
        }

    }
}
