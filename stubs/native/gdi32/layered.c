/* Stand-in for the gdi32.dll/user32.dll calls of a per-pixel-alpha (layered) window, as the
 * splash windows of 013 draw themselves: GetDC/ReleaseDC of the screen, CreateCompatibleDC,
 * SelectObject of a bitmap, UpdateLayeredWindow (user32 entry points mapped here by dllentry in
 * AiO.dll.config). Under Mono an HDC that Graphics.FromHdc accepts is a libgdiplus graphics, so a
 * memory DC is the graphics of a screen-sized ARGB bitmap; selecting a bitmap (a libgdiplus image,
 * as Bitmap.GetHbitmap gives under Mono) copies it in, and UpdateLayeredWindow puts the DC's
 * pixels on the X11 window (Mono's Control.Handle) with XPutImage. DeleteDC is printing.c's. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

extern int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, void *scan0, void **bitmap);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipGraphicsClear(void *graphics, uint32_t color);
extern int GdipDrawImageI(void *graphics, void *image, int x, int y);
extern int GdipBitmapGetPixel(void *bitmap, int x, int y, uint32_t *color);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipDisposeImage(void *image);

#define MEMW 1280
#define MEMH 1024
#define MAXMEM 8
typedef struct { void *graphics, *bitmap, *selected; } MEMDC;
static MEMDC mems[MAXMEM];
static MEMDC *mem_of(void *hdc) {
    for (int i = 0; i < MAXMEM; i++) if (hdc && mems[i].graphics == hdc) return &mems[i];
    return NULL;
}

/* The screen DC is only passed back to the calls below. */
void *GetDC(void *hwnd) { (void)hwnd; return (void *)(intptr_t)1; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; return hdc != NULL; }

void *CreateCompatibleDC(void *hdc) {
    (void)hdc;
    for (int i = 0; i < MAXMEM; i++) {
        if (mems[i].graphics) continue;
        if (GdipCreateBitmapFromScan0(MEMW, MEMH, 0, 0x26200A /* 32bpp ARGB */, NULL, &mems[i].bitmap)) return NULL;
        if (GdipGetImageGraphicsContext(mems[i].bitmap, &mems[i].graphics)) { GdipDisposeImage(mems[i].bitmap); return NULL; }
        GdipGraphicsClear(mems[i].graphics, 0);
        mems[i].selected = NULL;
        return mems[i].graphics;
    }
    return NULL;
}

/* Selecting a bitmap into a memory DC makes its pixels the DC's; the one selected before is
 * returned, as Windows does. */
void *SelectObject(void *hdc, void *obj) {
    MEMDC *m = mem_of(hdc);
    if (!m) return NULL;
    void *old = m->selected;
    m->selected = obj;
    GdipGraphicsClear(m->graphics, 0);
    if (obj) GdipDrawImageI(m->graphics, obj, 0, 0);
    return old;
}

int memdc_delete(void *hdc) {
    MEMDC *m = mem_of(hdc);
    if (!m) return 0;
    GdipDeleteGraphics(m->graphics);
    GdipDisposeImage(m->bitmap);
    memset(m, 0, sizeof *m);
    return 1;
}

typedef struct { int x, y; } POINT;
typedef struct { int cx, cy; } SIZE;

/* Shows the memory DC's pixels (from pprSrc, psize of them) in the window, blended on black. */
int UpdateLayeredWindow(void *hwnd, void *hdcDst, POINT *pptDst, SIZE *psize, void *hdcSrc, POINT *pptSrc,
                        uint32_t crKey, void *blend, uint32_t flags) {
    (void)hdcDst; (void)pptDst; (void)crKey; (void)blend; (void)flags;
    MEMDC *m = mem_of(hdcSrc);
    void *x11 = dlopen("libX11.so.6", RTLD_NOW);
    if (!m || !hwnd || !psize || !x11) return 0;
    void *(*open_display)(const char *) = dlsym(x11, "XOpenDisplay");
    int (*default_screen)(void *) = dlsym(x11, "XDefaultScreen");
    void *(*default_visual)(void *, int) = dlsym(x11, "XDefaultVisual");
    int (*default_depth)(void *, int) = dlsym(x11, "XDefaultDepth");
    void *(*default_gc)(void *, int) = dlsym(x11, "XDefaultGC");
    void *(*create_image)(void *, void *, unsigned, int, int, char *, unsigned, unsigned, int, int) = dlsym(x11, "XCreateImage");
    int (*put_image)(void *, unsigned long, void *, void *, int, int, int, int, unsigned, unsigned) = dlsym(x11, "XPutImage");
    int (*x_free)(void *) = dlsym(x11, "XFree");
    int (*x_sync)(void *, int) = dlsym(x11, "XSync");
    int (*close_display)(void *) = dlsym(x11, "XCloseDisplay");
    void *dpy = open_display ? open_display(NULL) : NULL;
    if (!dpy) return 0;
    int w = psize->cx < MEMW ? psize->cx : MEMW, h = psize->cy < MEMH ? psize->cy : MEMH;
    int sx = pptSrc ? pptSrc->x : 0, sy = pptSrc ? pptSrc->y : 0;
    int scr = default_screen(dpy);
    uint32_t *pixels = malloc((size_t)(w > 0 ? w : 1) * (h > 0 ? h : 1) * 4);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            uint32_t c = 0, a;
            GdipBitmapGetPixel(m->bitmap, sx + x, sy + y, &c);
            a = c >> 24;
            pixels[y * w + x] = ((((c >> 16) & 255) * a / 255) << 16) | ((((c >> 8) & 255) * a / 255) << 8) | ((c & 255) * a / 255);
        }
    void *img = create_image(dpy, default_visual(dpy, scr), default_depth(dpy, scr), 2 /* ZPixmap */, 0, (char *)pixels, w, h, 32, 0);
    int ok = img && put_image(dpy, (unsigned long)(uintptr_t)hwnd, default_gc(dpy, scr), img, 0, 0, 0, 0, w, h) != 0;
    if (img) x_free(img);
    free(pixels);
    x_sync(dpy, 0);
    close_display(dpy);
    return ok;
}
