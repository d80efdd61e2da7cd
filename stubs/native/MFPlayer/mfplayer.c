/* Stand-in for MFPlayer.dll (the Media Foundation player of 032 MFInvoke): Media Foundation is
 * a Windows component that is not on this machine, so Initialize reports failure and the
 * playback service takes the FFmpeg path (stubs/native/VideoFrame). */
#include <stdint.h>
#define E_NOTIMPL 0x80004001u
uint32_t Initialize(void *hwnd) { return E_NOTIMPL; }
