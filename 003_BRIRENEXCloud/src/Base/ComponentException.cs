/*
 * An exception that carries only a message, passed unchanged to Exception.
 */
using System;

namespace BRIRENEX.Cloud.Base
{
    public class ComponentException : Exception
    {
        public ComponentException(string message)
            : base(message)
        {
        }
    }
}
