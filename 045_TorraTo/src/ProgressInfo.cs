/*
 * Callback signature that passes a status-change message as text.
 */
namespace TorraTo
{
    public delegate void StatusChangeEventHandler(string message);
}
