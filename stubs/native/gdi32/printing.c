/* Stand-in for: a printer device context of gdi32.dll (CreateDCW on a spooler printer, StartDocW,
 * StartPage, EndPage, EndDoc, ResetDCW, DeleteDC, GetDeviceCaps) and the printer behind it.
 * Under Mono an HDC that Graphics.FromHdc accepts is a libgdiplus graphics, so the DC is the
 * graphics of one bitmap at 100 dpi covering the printable area of the paper the DEVMODE names
 * (papers.h), its origin at the area's corner as on a printer. EndPage puts it on a white sheet
 * of the whole paper and writes that as PNG to AIO_SPOOLER_DIR/printed/job<N>-page<M>.png (default
 * ~/.aio-standin/spooler/printed), which is the stand-in printer's output. */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include "../winspool/papers.h"

typedef uint16_t wchar;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { uint32_t version; void *callback; int suppressThread, suppressCodecs; } StartupInput;
extern int GdiplusStartup(uintptr_t *token, const StartupInput *input, void *output);
extern int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, void *scan0, void **bitmap);
extern int GdipBitmapSetResolution(void *bitmap, float x, float y);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipGraphicsClear(void *graphics, uint32_t color);
extern int GdipSaveImageToFile(void *image, const wchar *file, const GUID *encoder, const void *params);
extern int GdipDrawImageRectI(void *graphics, void *image, int x, int y, int w, int h);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipDisposeImage(void *image);

#define DPI 100
#define MAXDC 16
typedef struct { void *graphics, *bitmap; int width, height, margin, job, page; } PRINTDC;
static PRINTDC dcs[MAXDC];

static PRINTDC *dc_of(void *hdc) {
    for (int i = 0; i < MAXDC; i++) if (hdc && dcs[i].graphics == hdc) return &dcs[i];
    return NULL;
}

static void output_dir(char *out, size_t n) {
    const char *dir = getenv("AIO_SPOOLER_DIR");
    char p[512];
    if (dir && *dir) snprintf(p, sizeof p, "%s", dir);
    else snprintf(p, sizeof p, "%s/.aio-standin/spooler", getenv("HOME") ? getenv("HOME") : "/tmp");
    snprintf(out, n, "%s/printed", p);
    for (char *s = out + 1; *s; s++) if (*s == '/') { *s = 0; mkdir(out, 0755); *s = '/'; }
    mkdir(out, 0755);
}

/* The size of the paper the DEVMODE asks for, in pixels; the margin is the driver's. */
static void page_size(const AIO_DEVMODE *dm, int *w, int *h, int *margin) {
    const AIO_PAPER *p = dm ? aio_paper(dm->dmPaperSize) : NULL;
    int tw = p ? p->width : 2159, th = p ? p->height : 2794;
    if (dm && (dm->dmFields & (AIO_DM_PAPERWIDTH | AIO_DM_PAPERLENGTH)) == (AIO_DM_PAPERWIDTH | AIO_DM_PAPERLENGTH)) {
        tw = dm->dmPaperWidth; th = dm->dmPaperLength; p = NULL;
    }
    *w = (int)(tw * DPI / 254.0 + 0.5);
    *h = (int)(th * DPI / 254.0 + 0.5);
    *margin = p && aio_borderless(p->name) ? 0 : DPI / 8;
}

static int new_page(PRINTDC *dc) {
    int w = dc->width - 2 * dc->margin, h = dc->height - 2 * dc->margin;
    int status = GdipCreateBitmapFromScan0(w, h, 0, 0x26200A /* 32bpp ARGB */, NULL, &dc->bitmap);
    if (status == 18) {
        /* GdiplusNotInitialized: no System.Drawing call has started GDI+ in this process yet. */
        uintptr_t token;
        StartupInput in = { 1, NULL, 0, 0 };
        GdiplusStartup(&token, &in, NULL);
        status = GdipCreateBitmapFromScan0(w, h, 0, 0x26200A, NULL, &dc->bitmap);
    }
    if (status) return 0;
    GdipBitmapSetResolution(dc->bitmap, DPI, DPI);
    if (GdipGetImageGraphicsContext(dc->bitmap, &dc->graphics)) return 0;
    GdipGraphicsClear(dc->graphics, 0xFFFFFFFF);
    return 1;
}

void *CreateDCW(wchar *driver, wchar *device, wchar *output, AIO_DEVMODE *dm) {
    (void)driver; (void)device; (void)output;
    PRINTDC *dc = dc_of(NULL);
    for (int i = 0; i < MAXDC && !dc; i++) if (!dcs[i].graphics) dc = &dcs[i];
    if (!dc) return NULL;
    memset(dc, 0, sizeof *dc);
    page_size(dm, &dc->width, &dc->height, &dc->margin);
    if (!new_page(dc)) return NULL;
    return dc->graphics;
}

/* The DC is the page's graphics, so it keeps the paper it was created with. */
void *ResetDCW(void *hdc, AIO_DEVMODE *dm) {
    (void)dm;
    return dc_of(hdc) ? hdc : NULL;
}

int StartDocW(void *hdc, void *docinfo) {
    (void)docinfo;
    PRINTDC *dc = dc_of(hdc);
    if (!dc) return -1;
    char dir[600];
    output_dir(dir, sizeof dir);
    int last = 0, n;
    DIR *d = opendir(dir);
    struct dirent *e;
    while (d && (e = readdir(d))) if (sscanf(e->d_name, "job%d-", &n) == 1 && n > last) last = n;
    if (d) closedir(d);
    dc->job = last + 1;
    dc->page = 0;
    return dc->job;
}

int StartPage(void *hdc) {
    PRINTDC *dc = dc_of(hdc);
    if (!dc) return -1;
    GdipGraphicsClear(dc->graphics, 0xFFFFFFFF);
    return 1;
}

int EndPage(void *hdc) {
    static const GUID png = { 0x557CF406, 0x1A04, 0x11D3, { 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E } };
    PRINTDC *dc = dc_of(hdc);
    if (!dc) return -1;
    char dir[600], file[700];
    wchar wfile[700];
    output_dir(dir, sizeof dir);
    snprintf(file, sizeof file, "%s/job%d-page%d.png", dir, dc->job, ++dc->page);
    size_t i = 0;
    for (; file[i] && i + 1 < sizeof wfile / sizeof wfile[0]; i++) wfile[i] = (unsigned char)file[i];
    wfile[i] = 0;
    void *sheet = NULL, *g = NULL;
    int status = GdipCreateBitmapFromScan0(dc->width, dc->height, 0, 0x26200A, NULL, &sheet);
    if (!status) status = GdipGetImageGraphicsContext(sheet, &g);
    if (!status) {
        GdipGraphicsClear(g, 0xFFFFFFFF);
        status = GdipDrawImageRectI(g, dc->bitmap, dc->margin, dc->margin, dc->width - 2 * dc->margin, dc->height - 2 * dc->margin);
        GdipDeleteGraphics(g);
    }
    if (!status) {
        GdipBitmapSetResolution(sheet, DPI, DPI);
        status = GdipSaveImageToFile(sheet, wfile, &png, NULL);
    }
    if (sheet) GdipDisposeImage(sheet);
    return status == 0 ? 1 : -1;
}

int EndDoc(void *hdc) { return dc_of(hdc) ? 1 : -1; }

extern int memdc_delete(void *hdc); /* layered.c */

int DeleteDC(void *hdc) {
    PRINTDC *dc = dc_of(hdc);
    if (!dc) return memdc_delete(hdc);
    GdipDeleteGraphics(dc->graphics);
    GdipDisposeImage(dc->bitmap);
    memset(dc, 0, sizeof *dc);
    return 1;
}

int GetDeviceCaps(void *hdc, int index) {
    PRINTDC *dc = dc_of(hdc);
    if (!dc) return 0;
    switch (index) {
    case 8: return dc->width - 2 * dc->margin;   /* HORZRES */
    case 10: return dc->height - 2 * dc->margin; /* VERTRES */
    case 88: case 90: return DPI;                /* LOGPIXELSX/Y */
    case 110: return dc->width;                  /* PHYSICALWIDTH */
    case 111: return dc->height;                 /* PHYSICALHEIGHT */
    case 112: case 113: return dc->margin;       /* PHYSICALOFFSETX/Y */
    default: return 0;
    }
}
