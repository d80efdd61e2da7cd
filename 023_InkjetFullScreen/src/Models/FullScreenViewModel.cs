/*
 * Keeps a full-screen view's media element list and preview index; replacing the list raises a
 * change notification.
 */
using System.Collections.Generic;

using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.FullScreen.Models {
	public class FullScreenViewModel : ObservableObject {
		#region Private Fields

		private List<MediaElement> m_MediaElements = new List<MediaElement>();

		private int m_CurrentPreviewElementIndex;

		#endregion

		#region Properties

		public List<MediaElement> MediaElements {
			get {
				return this.m_MediaElements;
			}

			set {
				// Copies into the existing list; assigning that same list skips Clear, which would
				// otherwise empty it before AddRange.
				if (value != this.m_MediaElements) {
					this.m_MediaElements.Clear();
					this.m_MediaElements.AddRange(value);
				}
				this.RaisePropertyChanged("MediaElements");
			}
		}

		public int CurrentPreviewElementIndex {
			get {
				return this.m_CurrentPreviewElementIndex;
			}

			// No change notification is raised here.
			set {
				this.m_CurrentPreviewElementIndex = value;
			}
		}

		#endregion
	}
}
