namespace Lantevel.Windows.Forms {
	/// <summary>
	/// Represents a method that handles the <see cref="PropertyGrid.ChildPropertyChanged"/> event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="args">A <see cref="ChildPropertyChangedEventArgs"/> that contains the event data.</param>
	/// <remarks>
	/// Since the native PropertyGrid does not have a ChildPropertyChanged event, we need to create our own.  This method simply
	/// duplicates that of the PropertyValueChanged event.
	/// </remarks>
	public delegate void ChildPropertyChangedEventHandler(object sender, ChildPropertyChangedEventArgs args);
}
