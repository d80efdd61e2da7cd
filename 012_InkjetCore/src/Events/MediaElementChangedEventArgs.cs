/*
 * Event data for a change of media elements. It carries the affected elements as an untyped
 * sequence and a flag that is true when they were added.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Inkjet.Core.Events
{
    public class MediaElementChangedEventArgs : EventArgs
    {
		public MediaElementChangedEventArgs(IEnumerable elements, bool isMediaElementIsAdded)
		{
			Elements = elements;
			IsMediaElementIsAdded = isMediaElementIsAdded;
		}

        public IEnumerable Elements
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否处于添加状态
        /// </summary>
        public bool IsMediaElementIsAdded
        {
            get;
            set;
        }
    }
}
