/*
 * Callback signature that reports download progress as a message and a number.
 */
namespace TorraTo
{
    public delegate void DownloadProgressEvnetHandler(string message, int progress);
}
