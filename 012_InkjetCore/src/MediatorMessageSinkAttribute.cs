/*
 * Marks a method as the handler for a named message, optionally naming the type of its parameter.
 */
using System;

namespace Inkjet.Core
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MediatorMessageSinkAttribute : Attribute
    {
        public MediatorMessageSinkAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
        
        public Type ParameterType { get; set; }
    }
}
