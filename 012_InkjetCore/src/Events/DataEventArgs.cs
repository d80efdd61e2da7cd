/*
 * Carries one value of any type through a .NET event; the value is fixed when the args object is
 * built.
 */
using System;

namespace Inkjet.Core.Events
{
    public class DataEventArgs<TData> : EventArgs
    {
        private readonly TData _value;

        public DataEventArgs(TData value)
        {
            _value = value;
        }
        public TData Value
        {
            get { return _value; }
        }
    }
}
