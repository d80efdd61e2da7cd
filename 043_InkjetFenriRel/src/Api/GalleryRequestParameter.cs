/*
 * Holds one request parameter as a value, a set of attributes and an ordered list of named
 * sub-parameters. A sub-parameter's value may itself be a GalleryRequestParameter, so callers can
 * build nested trees such as a photo_set of photo entries.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.FenriRel.Api
{
	public class GalleryRequestParameter : IGalleryRequestParameter
	{
        private readonly Dictionary<string, string> m_Attributes = new Dictionary<string, string>();
		/// <summary>
		/// Insertion order is kept and names may repeat, so several entries with the same name,
		/// such as repeated ids, sit side by side.
		/// </summary>
		private readonly List<KeyValuePair<string, object>> m_SubParameters = new List<KeyValuePair<string, object>>();

		public virtual string Value
		{
			get;
			set;
		}

		public Dictionary<string, string> Attributes
		{
            get { return m_Attributes; }
		}

        public List<KeyValuePair<string, object>> SubParameters
        {
            get { return m_SubParameters; }
        }

		public void AddSubParameter(string name, object value)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name can not be null or empty.", "name");
			}
			KeyValuePair<string, object> pair = new KeyValuePair<string, object>(name, value);
			m_SubParameters.Add(pair);
		}
	
		/// <summary>
		/// Returns a new list of every entry whose name matches exactly, using ordinal,
		/// case-sensitive string equality, in insertion order. The list is empty when nothing
		/// matches.
		/// </summary>
		public List<KeyValuePair<string, object>> GetSubParameters(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name can not be null or empty.", "name");
			}
			List<KeyValuePair<string, object>> subParameters = new List<KeyValuePair<string, object>>();
			foreach (KeyValuePair<string, object> pair in m_SubParameters)
			{
				if (pair.Key == name)
				{
					subParameters.Add(pair);
				}
			}
			return subParameters;
		}

        public void ClearSubParameters()
        {
            m_SubParameters.Clear();
        }
	}
}
