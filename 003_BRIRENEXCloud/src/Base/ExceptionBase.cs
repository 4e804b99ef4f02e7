/*
 * Abstract root exception; derived types pick the message or parameterless constructor.
 */
using System;

namespace BRIRENEX.Cloud.Base
{
    public abstract class ExceptionBase : Exception
    {
        protected ExceptionBase(string? message) : base(message)
        {
        }

        protected ExceptionBase()
        {            
        }        
    }    
}
