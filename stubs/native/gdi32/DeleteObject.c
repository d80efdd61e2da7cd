/* Stand-in for gdi32.dll DeleteObject (Windows only), as ShellLib frees the HBITMAP of a
   thumbnail with it. Under Mono an HBITMAP is a libgdiplus image (see stubs/native/shell32), so
   deleting it disposes that image. */
#include <dlfcn.h>

int DeleteObject(void *h)
{
    void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    int (*dispose)(void *);
    if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW);
    if (!h || !lib) return 0;
    dispose = (int (*)(void *))dlsym(lib, "GdipDisposeImage");
    return dispose && dispose(h) == 0;
}
