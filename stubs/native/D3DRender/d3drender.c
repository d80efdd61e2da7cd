/* Stand-in for D3DRender.dll (the Direct3D frame presenter of 032 D3DRender/Renderer): draws
 * each RGB32 frame, scaled to the window, into the X11 window whose handle it is given (Mono's
 * Windows Forms handles are X11 window ids). Xlib is loaded at run time. */
#include <dlfcn.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

static void *x11;
static Display *(*pXOpenDisplay)(const char *);
static int (*pXCloseDisplay)(Display *);
static int (*pXGetWindowAttributes)(Display *, Window, XWindowAttributes *);
static XImage *(*pXCreateImage)(Display *, Visual *, unsigned, int, int, char *, unsigned, unsigned, int, int);
static int (*pXPutImage)(Display *, Drawable, GC, XImage *, int, int, int, int, unsigned, unsigned);
static GC (*pXCreateGC)(Display *, Drawable, unsigned long, XGCValues *);
static int (*pXFreeGC)(Display *, GC);
static int (*pXFlush)(Display *);
static int (*pXDestroyImage)(XImage *);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;
static Window wnd;
static GC gc;

static int load(void) {
    if (x11) return 1;
    x11 = dlopen("libX11.so.6", RTLD_NOW);
    if (!x11) return 0;
    pXOpenDisplay = dlsym(x11, "XOpenDisplay");
    pXCloseDisplay = dlsym(x11, "XCloseDisplay");
    pXGetWindowAttributes = dlsym(x11, "XGetWindowAttributes");
    pXCreateImage = dlsym(x11, "XCreateImage");
    pXPutImage = dlsym(x11, "XPutImage");
    pXCreateGC = dlsym(x11, "XCreateGC");
    pXFreeGC = dlsym(x11, "XFreeGC");
    pXFlush = dlsym(x11, "XFlush");
    pXDestroyImage = dlsym(x11, "XDestroyImage");
    return 1;
}

int SetWndHand(void *hwnd) { wnd = (Window)(uintptr_t)hwnd; return 0; }
int SetSize(unsigned w, unsigned h) { return 0; }
int SetAlpha(int a) { return 0; }
int SetNumDesiredSamples(unsigned n) { return 0; }

int PrepareD3DforWnd(void) {
    int ok;
    pthread_mutex_lock(&lock);
    if (!dpy && load()) dpy = pXOpenDisplay(NULL);
    ok = dpy && wnd;
    if (ok && !gc) gc = pXCreateGC(dpy, wnd, 0, NULL);
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int Render(unsigned char *data, unsigned w, unsigned h, unsigned stride) {
    XWindowAttributes a;
    unsigned ww, wh, x, y, fw, fh, ox, oy;
    uint32_t *out;
    XImage *img;
    pthread_mutex_lock(&lock);
    if (!dpy || !wnd || !pXGetWindowAttributes(dpy, wnd, &a) || a.width <= 0 || a.height <= 0) {
        pthread_mutex_unlock(&lock);
        return 1;
    }
    ww = a.width; wh = a.height;
    /* The frame keeps its shape: scaled to fit, centred, black bars beside or above it. */
    fw = (unsigned long long)w * wh > (unsigned long long)h * ww ? ww : (unsigned)((unsigned long long)w * wh / h);
    fh = fw == ww ? (unsigned)((unsigned long long)h * ww / w) : wh;
    ox = (ww - fw) / 2; oy = (wh - fh) / 2;
    out = calloc((size_t)ww * wh, 4);
    for (y = 0; y < fh; y++) {
        const uint32_t *src = (const uint32_t *)(data + (size_t)(y * h / fh) * stride);
        for (x = 0; x < fw; x++) out[(size_t)(y + oy) * ww + x + ox] = src[x * w / fw];
    }
    img = pXCreateImage(dpy, a.visual, a.depth, ZPixmap, 0, (char *)out, ww, wh, 32, 0);
    if (img) {
        pXPutImage(dpy, wnd, gc, img, 0, 0, 0, 0, ww, wh);
        pXFlush(dpy);
        pXDestroyImage(img); /* frees out */
    } else {
        free(out);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

void Destroy(void) {
    pthread_mutex_lock(&lock);
    if (dpy) {
        if (gc) pXFreeGC(dpy, gc);
        pXCloseDisplay(dpy);
    }
    dpy = NULL; gc = NULL;
    pthread_mutex_unlock(&lock);
}

void TranslateError(int hr, char *message) { strcpy(message, hr == 0 ? "D3D_OK" : "D3DERR_INVALIDCALL"); }
