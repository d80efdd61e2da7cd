/* Stand-in for user32.dll entry points (Windows only) that Inkjet.Utilities calls: DestroyIcon
   for the icons IconReader gets from the shell stand-in (libgdiplus images, see
   stubs/native/shell32), and the foreground calls of Window.SetActive, which here reach only
   windows of other programs; X11 gives no way to raise those, so they report failure. */
#include <dlfcn.h>

int DestroyIcon(void *h)
{
    void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    int (*dispose)(void *);
    if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW);
    if (!h || !lib) return 0;
    dispose = (int (*)(void *))dlsym(lib, "GdipDisposeImage");
    return dispose && dispose(h) == 0;
}

int SetForegroundWindow(void *hwnd) { return 0; }

int ShowWindow(void *hwnd, int cmd) { return 0; }

int IsIconic(void *hwnd) { return 0; }
