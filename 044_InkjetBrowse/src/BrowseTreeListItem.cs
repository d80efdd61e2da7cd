/*
 * Holds a source name, a display name and an untyped tag as plain settable properties, with no
 * validation; all three start null.
 */
namespace Inkjet.Browse
{
	class BrowseTreeListItem
	{
		string m_SourceName;
		string m_DisplayName;
		object m_Tag;

		public string SourceName
		{
			get
			{
				return m_SourceName;
			}
			set
			{
				m_SourceName = value;
			}
		}

		/// <summary>
		/// Callers must cast the tag back to the type they stored.
		/// </summary>
		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_DisplayName;
			}
			set
			{
				m_DisplayName = value;
			}
		}


		public BrowseTreeListItem()
		{
			
		}

	}
}
