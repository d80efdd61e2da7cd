/* Stand-in for MFPlayer.dll (the Media Foundation player of 032 MFInvoke/MFPlayback), which every
 * supported Windows has: it opens the video file given, reads its frames through the VideoFrame
 * stand-in (ffmpeg), draws them into the video window through the D3DRender stand-in (X11) and
 * reports the player's states to its message window (WM_APP + 1, wParam = state), sent as Mono's
 * X11 driver posts a message. Play, pause, step, seek and rates (reverse too) follow a clock on
 * a thread of its own. This machine has no sound device: the volume is kept, nothing is heard. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <X11/Xlib.h>

enum { Closed = 0, OpenPending = 1, Ready = 2, Started = 3, Paused = 4, Stopped = 5 };
#define WM_APP_NOTIFY 0x8001
#define WM_APP_ERROR 0x8002
#define E_FAIL 0x80004005u

static void *(*vfNew)(const char *);
static void (*vfClose)(void *);
static unsigned (*vfNFrames)(void *);
static double (*vfRate)(void *);
static void (*vfSize)(void *, unsigned *, unsigned *);
static void (*vfFrame)(void *, unsigned, unsigned char *, char *);
static void (*vfCodec)(void *, char *);
static int (*rdWnd)(void *);
static int (*rdPrepare)(void);
static int (*rdRender)(unsigned char *, unsigned, unsigned, unsigned);

static Display *(*pXOpenDisplay)(const char *);
static Atom (*pXInternAtom)(Display *, const char *, Bool);
static Status (*pXSendEvent)(Display *, Window, Bool, long, XEvent *);
static int (*pXFlush)(Display *);
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t clockThread;
static int running;
static Display *dpy;
static Window msgWnd;
static void *video;
static unsigned width, height, nframes, frame;
static double fps, rate = 1, startFrame, startTime;
static int state = Closed, volume = 100;
static unsigned char *bgr, *bgrx;

static double now(void) {
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static void *sibling(void *self, const char *name) {
    Dl_info info;
    char path[4096], *slash;
    dladdr(self, &info);
    strncpy(path, info.dli_fname, sizeof(path) - 64);
    slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, name);
    return dlopen(path, RTLD_NOW);
}

static void message(long msg, long wParam) {
    XEvent e;
    if (!dpy || !msgWnd) return;
    memset(&e, 0, sizeof(e));
    e.xclient.type = ClientMessage;
    e.xclient.window = msgWnd;
    e.xclient.message_type = pXInternAtom(dpy, "_SWF_PostMessageAtom", False);
    e.xclient.format = 32;
    e.xclient.data.l[0] = (long)msgWnd;
    e.xclient.data.l[1] = msg;
    e.xclient.data.l[2] = wParam;
    pXSendEvent(dpy, msgWnd, False, NoEventMask, &e);
    pXFlush(dpy);
}

static void post(int newState) { state = newState; message(WM_APP_NOTIFY, newState); }

/* Reads frame n into bgrx (32 bits a pixel, rows of width * 4). Called with the lock held. */
static int decode(unsigned n) {
    unsigned stride = (width * 3 + 3) & ~3u, x, y;
    if (!video) return 0;
    vfFrame(video, n, bgr, NULL);
    for (y = 0; y < height; y++)
        for (x = 0; x < width; x++) {
            unsigned char *s = bgr + (size_t)y * stride + x * 3, *d = bgrx + ((size_t)y * width + x) * 4;
            d[0] = s[0]; d[1] = s[1]; d[2] = s[2]; d[3] = 255;
        }
    return 1;
}

static void show(unsigned n) {
    frame = n;
    if (decode(n) && rdPrepare() == 0) rdRender(bgrx, width, height, width * 4);
}

static void *clockLoop(void *arg) {
    while (running) {
        pthread_mutex_lock(&lock);
        if (state == Started && video) {
            double at = startFrame + (now() - startTime) * fps * rate;
            if (at >= nframes || at < 0) {
                show(at < 0 ? 0 : nframes - 1);
                post(Stopped);
            } else if ((unsigned)at != frame) {
                show((unsigned)at);
            }
        }
        pthread_mutex_unlock(&lock);
        usleep(fps > 0 ? (useconds_t)(1e6 / fps / 2) : 20000);
    }
    return NULL;
}

static void restartClock(void) { startFrame = frame; startTime = now(); }

uint32_t Initialize(void *hwnd) {
    void *vf, *rd, *x11;
    if (!vfNew) {
        vf = sibling((void *)decode, "libVideoFrame.so");
        rd = sibling((void *)decode, "libD3DRender.so");
        x11 = dlopen("libX11.so.6", RTLD_NOW);
        if (!vf || !rd || !x11) return E_FAIL;
        pXOpenDisplay = dlsym(x11, "XOpenDisplay"); pXInternAtom = dlsym(x11, "XInternAtom");
        pXSendEvent = dlsym(x11, "XSendEvent"); pXFlush = dlsym(x11, "XFlush");
        vfNew = dlsym(vf, "NewInstance"); vfClose = dlsym(vf, "CloseInstance");
        vfNFrames = dlsym(vf, "GetNFrames"); vfRate = dlsym(vf, "GetFrameRate");
        vfSize = dlsym(vf, "GetFrameSize"); vfFrame = dlsym(vf, "GetFrame"); vfCodec = dlsym(vf, "GetCodecName");
        rdWnd = dlsym(rd, "SetWndHand"); rdPrepare = dlsym(rd, "PrepareD3DforWnd"); rdRender = dlsym(rd, "Render");
    }
    if (!dpy) dpy = pXOpenDisplay(NULL);
    if (!dpy) return E_FAIL;
    msgWnd = (Window)(uintptr_t)hwnd;
    if (!running) { running = 1; pthread_create(&clockThread, NULL, clockLoop, NULL); }
    return 0;
}

uint32_t SetVideoWindow(void *hwnd) { rdWnd(hwnd); return 0; }

/* Calls inside this library go to static functions: the other stand-ins export some of the
 * same names (GetFrame, Destroy). */
static void closeVideo(void) {
    pthread_mutex_lock(&lock);
    if (video) vfClose(video);
    video = NULL;
    state = Closed;
    pthread_mutex_unlock(&lock);
}

uint32_t Close(void) { closeVideo(); return 0; }

uint32_t Open(const uint16_t *fileName) {
    char path[4096];
    size_t i = 0;
    uint32_t hr = 0;
    /* UTF-16 to UTF-8 (the code's paths stay in the basic plane). */
    for (; *fileName && i < sizeof(path) - 4; fileName++) {
        unsigned c = *fileName;
        if (c < 0x80) path[i++] = c;
        else if (c < 0x800) { path[i++] = 0xC0 | c >> 6; path[i++] = 0x80 | (c & 0x3F); }
        else { path[i++] = 0xE0 | c >> 12; path[i++] = 0x80 | (c >> 6 & 0x3F); path[i++] = 0x80 | (c & 0x3F); }
    }
    path[i] = 0;
    closeVideo();
    pthread_mutex_lock(&lock);
    video = vfNew(path);
    if (video) {
        /* Plays the codec the code leaves to Media Foundation (VideoMediaFile.PaidCodecs: H.264);
         * other files go on to the code's FFmpeg backend, as on Windows. */
        char codec[128] = "";
        vfCodec(video, codec);
        if (strcmp(codec, "h264")) { vfClose(video); video = NULL; }
    }
    if (video) {
        vfSize(video, &width, &height);
        nframes = vfNFrames(video);
        fps = vfRate(video);
        bgr = realloc(bgr, (size_t)((width * 3 + 3) & ~3u) * height);
        bgrx = realloc(bgrx, (size_t)width * height * 4);
        frame = 0; rate = 1;
        show(0);
        post(Ready);
    } else {
        hr = E_FAIL;
        message(WM_APP_ERROR, (long)E_FAIL);
    }
    pthread_mutex_unlock(&lock);
    return hr;
}

uint32_t Play(void) {
    pthread_mutex_lock(&lock);
    if (video) { restartClock(); post(Started); }
    pthread_mutex_unlock(&lock);
    return video ? 0 : E_FAIL;
}

uint32_t Pause(void) {
    pthread_mutex_lock(&lock);
    if (video) post(Paused);
    pthread_mutex_unlock(&lock);
    return video ? 0 : E_FAIL;
}

uint32_t Stop(void) {
    pthread_mutex_lock(&lock);
    if (video) { show(0); post(Stopped); }
    pthread_mutex_unlock(&lock);
    return 0;
}

static uint32_t step(int by) {
    pthread_mutex_lock(&lock);
    if (video && (int)frame + by >= 0 && frame + by < nframes) show(frame + by);
    restartClock();
    pthread_mutex_unlock(&lock);
    return video ? 0 : E_FAIL;
}

uint32_t StepForward(void) { return step(1); }
uint32_t StepBackward(void) { return step(-1); }

uint32_t SetPlaySpeed(float speed) {
    pthread_mutex_lock(&lock);
    restartClock();
    rate = speed;
    pthread_mutex_unlock(&lock);
    return 0;
}

uint32_t SetVolume(int v) { volume = v; return 0; }

uint32_t SetPosition(int64_t pos) {
    pthread_mutex_lock(&lock);
    if (video) {
        double at = pos / 1e7 * fps;
        show(at <= 0 ? 0 : at >= nframes ? nframes - 1 : (unsigned)at);
        restartClock();
    }
    pthread_mutex_unlock(&lock);
    return video ? 0 : E_FAIL;
}

uint32_t GetCurrentPosition(int64_t *pos) { *pos = video && fps > 0 ? (int64_t)(frame / fps * 1e7) : 0; return video ? 0 : E_FAIL; }
uint32_t GetDuration(int64_t *duration) { *duration = video && fps > 0 ? (int64_t)(nframes / fps * 1e7) : 0; return video ? 0 : E_FAIL; }
uint32_t GetDataFrameSize(uint32_t *w, uint32_t *h) { *w = width; *h = height; return video ? 0 : E_FAIL; }
uint32_t GetFrameRate(double *r) { *r = fps; return video ? 0 : E_FAIL; }

static uint32_t frameAt(int64_t pos, unsigned char *pixels) {
    uint32_t hr = E_FAIL;
    pthread_mutex_lock(&lock);
    if (video) {
        unsigned keep = frame;
        double at = pos / 1e7 * fps;
        if (decode(at <= 0 ? 0 : at >= nframes ? nframes - 1 : (unsigned)at)) {
            memcpy(pixels, bgrx, (size_t)width * height * 4);
            hr = 0;
        }
        frame = keep;
    }
    pthread_mutex_unlock(&lock);
    return hr;
}

uint32_t GetFrame(int64_t pos, unsigned char *pixels) { return frameAt(pos, pixels); }
uint32_t GetCurrentFrame(unsigned char *pixels) { return frameAt(video && fps > 0 ? (int64_t)(frame / fps * 1e7) : 0, pixels); }

void ResizeVideoScreen(int w, int h) {
    pthread_mutex_lock(&lock);
    if (video) show(frame);
    pthread_mutex_unlock(&lock);
}

uint32_t FullScreen(int enable) { return 0; }

void Destroy(void) {
    running = 0;
    if (clockThread) pthread_join(clockThread, NULL);
    clockThread = 0;
    closeVideo();
}
