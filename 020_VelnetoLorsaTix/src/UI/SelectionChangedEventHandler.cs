/*
 * Declares the handler signature for selection-changed events: the sender plus
 * SelectionChangedEventArgs.
 */
namespace Velneto.LorsaTix.UI
{
    public delegate void SelectionChangedEventHandler(object a_objectSender, SelectionChangedEventArgs a_selectionchangedeventargs);
}
