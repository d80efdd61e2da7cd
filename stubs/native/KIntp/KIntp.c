/*
 * Stand-in for KIntp.dll, the native raw-scan conversion and upscaling library of 033
 * (HighResolutionInterplate): takes the raw BGR/gray rows of a .norderix scan (of a WIA scan: its
 * TIFF, decoded), resizes them with GDI+ (libgdiplus, the System.Drawing backend of Mono) and
 * saves BMP, GIF, JPEG, PNG or TIFF at the resolution and quality asked, reporting progress
 * through the caller's callback.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*progress_cb)(int);
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } guid_t;
typedef struct { uint32_t version; void *debug; int suppressThread; int suppressCodecs; } startup_input_t;
typedef struct { guid_t guid; uint32_t count; uint32_t type; void *value; } encoder_param_t;
typedef struct { uint32_t count; encoder_param_t param[1]; } encoder_params_t;

extern int GdiplusStartup(uintptr_t *token, const startup_input_t *input, void *output);
extern int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, uint8_t *scan0, void **bitmap);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipSetInterpolationMode(void *graphics, int mode);
extern int GdipDrawImageRectI(void *graphics, void *image, int x, int y, int w, int h);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipBitmapSetResolution(void *bitmap, float x, float y);
extern int GdipSaveImageToFile(void *image, const uint16_t *file, const guid_t *encoder, const encoder_params_t *params);
extern int GdipDisposeImage(void *image);
extern int GdipLoadImageFromFile(const uint16_t *file, void **image);
typedef struct { int x, y, w, h; } rect_t;
/* libgdiplus's BitmapData carries more fields after GDI+'s (palette, properties, dpi, ...). */
typedef struct { uint32_t width, height; int32_t stride; int32_t format; uint8_t *scan0; uintptr_t reserved; uint8_t more[128]; } bitmap_data_t;
extern int GdipBitmapLockBits(void *bitmap, const rect_t *rect, uint32_t flags, int format, bitmap_data_t *data);
extern int GdipBitmapUnlockBits(void *bitmap, bitmap_data_t *data);

/* 32-bit buffers: libgdiplus reads caller-owned 24-bit rows as 4-byte pixels. */
#define FORMAT_32BPP_RGB 0x00022009
enum { FMT_BMP = 0, FMT_GIF = 3, FMT_JPEG = 5, FMT_PNG = 6, FMT_TIFF = 7, FMT_RAW = 9 };

static uintptr_t gdiplus_token;

static void start_gdiplus(void)
{
    if (!gdiplus_token) {
        startup_input_t input = { 1, NULL, 0, 0 };
        GdiplusStartup(&gdiplus_token, &input, NULL);
    }
}

static void report(progress_cb progress, int value)
{
    if (progress)
        progress(value);
}

/* UTF-8 file name to the UTF-16 string GDI+ takes. */
static uint16_t *to_utf16(const char *s)
{
    size_t n = strlen(s);
    uint16_t *w = calloc(n + 1, sizeof *w);
    size_t j = 0;
    for (size_t i = 0; i < n;) {
        unsigned c = (unsigned char)s[i];
        unsigned cp;
        if (c < 0x80) { cp = c; i += 1; }
        else if ((c & 0xe0) == 0xc0 && i + 1 < n) { cp = ((c & 0x1f) << 6) | (s[i + 1] & 0x3f); i += 2; }
        else if ((c & 0xf0) == 0xe0 && i + 2 < n) { cp = ((c & 0x0f) << 12) | ((s[i + 1] & 0x3f) << 6) | (s[i + 2] & 0x3f); i += 3; }
        else { cp = '?'; i += 1; }
        w[j++] = (uint16_t)cp;
    }
    return w;
}

static int encoder_for(int format, guid_t *clsid)
{
    static const guid_t base = { 0x557cf400, 0x1a04, 0x11d3, { 0x9a, 0x73, 0x00, 0x00, 0xf8, 0x1e, 0xf3, 0x2e } };
    *clsid = base;
    switch (format) {
    case FMT_BMP: clsid->d1 = 0x557cf400; return 1;
    case FMT_JPEG: clsid->d1 = 0x557cf401; return 1;
    case FMT_GIF: clsid->d1 = 0x557cf402; return 1;
    case FMT_TIFF: clsid->d1 = 0x557cf405; return 1;
    case FMT_PNG: clsid->d1 = 0x557cf406; return 1;
    default: return 0;
    }
}

/* Copies rows of 1 (gray) or 3 (BGR) samples into a 32-bit BGRX buffer. */
static uint8_t *to_bgr32(const uint8_t *src, int w, int h, int srcStride, int channels, int *stride)
{
    *stride = w * 4;
    uint8_t *dst = malloc((size_t)*stride * h);
    if (!dst)
        return NULL;
    for (int y = 0; y < h; y++) {
        const uint8_t *s = src + (size_t)srcStride * y;
        uint8_t *d = dst + (size_t)*stride * y;
        for (int x = 0; x < w; x++) {
            if (channels == 3) {
                d[4 * x] = s[3 * x];
                d[4 * x + 1] = s[3 * x + 1];
                d[4 * x + 2] = s[3 * x + 2];
            } else {
                d[4 * x] = d[4 * x + 1] = d[4 * x + 2] = s[x];
            }
            d[4 * x + 3] = 0xff;
        }
    }
    return dst;
}

static int write_raw(const uint8_t *bgr, int stride, int h, const char *target)
{
    FILE *f = fopen(target, "wb");
    if (!f)
        return 0;
    size_t n = fwrite(bgr, 1, (size_t)stride * h, f);
    fclose(f);
    return n == (size_t)stride * h;
}

static uint32_t png_crc(const unsigned char *p, size_t n)
{
    uint32_t c = 0xffffffffu;
    for (size_t i = 0; i < n; i++) {
        c ^= p[i];
        for (int k = 0; k < 8; k++)
            c = (c >> 1) ^ (0xedb88320u & (0u - (c & 1)));
    }
    return c ^ 0xffffffffu;
}

/* A pHYs chunk (pixels per metre) after the PNG's IHDR: the file is written again with it. */
static void set_png_dpi(FILE *f, float xdpi, float ydpi)
{
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    unsigned char *png = len > 33 ? malloc(len) : NULL;
    fseek(f, 0, SEEK_SET);
    if (!png || fread(png, 1, len, f) != (size_t)len || memcmp(png + 12, "IHDR", 4)) {
        free(png);
        return;
    }
    uint32_t x = (uint32_t)(xdpi / 0.0254f + 0.5f), y = (uint32_t)(ydpi / 0.0254f + 0.5f);
    unsigned char chunk[21] = { 0, 0, 0, 9, 'p', 'H', 'Y', 's', x >> 24, x >> 16, x >> 8, x, y >> 24, y >> 16, y >> 8, y, 1 };
    uint32_t crc = png_crc(chunk + 4, 13);
    unsigned char tail[4] = { crc >> 24, crc >> 16, crc >> 8, crc };
    memcpy(chunk + 17, tail, 4);
    fseek(f, 33, SEEK_SET);
    fwrite(chunk, 1, sizeof chunk, f);
    fwrite(png + 33, 1, len - 33, f);
    free(png);
}

/* The TIFF's first IFD written again at the file's end with XResolution, YResolution and
   ResolutionUnit (inch) among its entries (little-endian files, as libgdiplus writes them). */
static void set_tiff_dpi(FILE *f, float xdpi, float ydpi)
{
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    unsigned char *tif = len > 8 ? malloc(len) : NULL;
    fseek(f, 0, SEEK_SET);
    if (!tif || fread(tif, 1, len, f) != (size_t)len || memcmp(tif, "II*\0", 4)) {
        free(tif);
        return;
    }
    uint32_t ifd = tif[4] | tif[5] << 8 | (uint32_t)tif[6] << 16 | (uint32_t)tif[7] << 24;
    int n = ifd + 2 <= (uint32_t)len ? tif[ifd] | tif[ifd + 1] << 8 : 0;
    if (!n || ifd + 2 + 12 * n + 4 > (uint32_t)len) {
        free(tif);
        return;
    }
    long at = (len + 1) & ~1L;
    uint32_t rationals = (uint32_t)at, newIfd = rationals + 16;
    uint32_t xr = (uint32_t)(xdpi + 0.5f), yr = (uint32_t)(ydpi + 0.5f);
    unsigned char entries[12 * 64];
    int m = 0;
    const unsigned char *old = tif + ifd + 2;
    for (int tag = 0, i = 0; m < 64 && (i < n || tag < 3);) {
        static const int added[3] = { 282, 283, 296 };
        int oldTag = i < n ? old[12 * i] | old[12 * i + 1] << 8 : 0x10000;
        if (oldTag == 282 || oldTag == 283 || oldTag == 296) { i++; continue; }
        if (tag < 3 && added[tag] < oldTag) {
            unsigned char *e = entries + 12 * m++;
            uint32_t value = tag == 2 ? 2 : rationals + 8 * tag;
            unsigned char entry[12] = { added[tag] & 0xff, added[tag] >> 8, tag == 2 ? 3 : 5, 0, 1, 0, 0, 0,
                                        value, value >> 8, value >> 16, value >> 24 };
            memcpy(e, entry, 12);
            tag++;
        } else
            memcpy(entries + 12 * m++, old + 12 * i++, 12);
    }
    unsigned char values[16] = { xr, xr >> 8, xr >> 16, xr >> 24, 1, 0, 0, 0, yr, yr >> 8, yr >> 16, yr >> 24, 1, 0, 0, 0 };
    unsigned char count[2] = { m & 0xff, m >> 8 }, header[4] = { newIfd, newIfd >> 8, newIfd >> 16, newIfd >> 24 };
    fseek(f, at, SEEK_SET);
    fwrite(values, 1, sizeof values, f);
    fwrite(count, 1, 2, f);
    fwrite(entries, 12, m, f);
    fwrite(old + 12 * n, 1, 4, f);
    fseek(f, 4, SEEK_SET);
    fwrite(header, 1, 4, f);
    free(tif);
}

/* libgdiplus writes no resolution; put it into the JPEG (JFIF density), BMP, PNG or TIFF header. */
static void set_file_dpi(const char *target, int format, float xdpi, float ydpi)
{
    FILE *f = fopen(target, "r+b");
    if (!f)
        return;
    unsigned char header[18];
    size_t n = fread(header, 1, sizeof header, f);
    if (format == FMT_JPEG && n == 18 && header[0] == 0xff && header[1] == 0xd8 && header[2] == 0xff && header[3] == 0xe0 && memcmp(header + 6, "JFIF", 4) == 0) {
        int x = (int)(xdpi + 0.5f), y = (int)(ydpi + 0.5f);
        unsigned char density[5] = { 1, (unsigned char)(x >> 8), (unsigned char)x, (unsigned char)(y >> 8), (unsigned char)y };
        fseek(f, 13, SEEK_SET);
        fwrite(density, 1, sizeof density, f);
    } else if (format == FMT_BMP && n >= 2 && header[0] == 'B' && header[1] == 'M') {
        int32_t perMeter[2] = { (int32_t)(xdpi / 0.0254f + 0.5f), (int32_t)(ydpi / 0.0254f + 0.5f) };
        fseek(f, 38, SEEK_SET);
        fwrite(perMeter, sizeof perMeter[0], 2, f);
    } else if (format == FMT_PNG && n >= 8 && memcmp(header + 1, "PNG", 3) == 0) {
        set_png_dpi(f, xdpi, ydpi);
    } else if (format == FMT_TIFF) {
        set_tiff_dpi(f, xdpi, ydpi);
    }
    fclose(f);
}

/* Resizes (when the size changes) and saves; returns 1 on success. */
static int resize_and_save(const uint8_t *src, int w, int h, int srcStride, int channels,
                           float xres, float yres, int method, int outW, int outH,
                           const char *target, int format, int quality, progress_cb progress)
{
    int stride;
    report(progress, 0);
    uint8_t *bgr = to_bgr32(src, w, h, srcStride, channels, &stride);
    if (!bgr)
        return 0;
    report(progress, 20);
    if (format == FMT_RAW && outW == w && outH == h) {
        int ok = write_raw(src, srcStride, h, target);
        free(bgr);
        report(progress, 100);
        return ok;
    }

    start_gdiplus();
    void *source = NULL, *output = NULL, *graphics = NULL;
    int ok = 0;
    if (GdipCreateBitmapFromScan0(w, h, stride, FORMAT_32BPP_RGB, bgr, &source) != 0)
        goto done;
    if (outW == w && outH == h) {
        output = source;
        source = NULL;
    } else {
        if (GdipCreateBitmapFromScan0(outW, outH, 0, FORMAT_32BPP_RGB, NULL, &output) != 0)
            goto done;
        GdipGetImageGraphicsContext(output, &graphics);
        /* Box/Triangle-like methods draw bilinear, every cubic or windowed one bicubic. */
        GdipSetInterpolationMode(graphics, method <= 1 ? 6 : 7);
        if (GdipDrawImageRectI(graphics, source, 0, 0, outW, outH) != 0)
            goto done;
    }
    report(progress, 70);
    GdipBitmapSetResolution(output, xres * outW / w, yres * outH / h);

    guid_t clsid;
    if (!encoder_for(format, &clsid))
        encoder_for(FMT_TIFF, &clsid);
    encoder_params_t params;
    uint32_t q = (uint32_t)(quality < 0 ? 0 : quality > 100 ? 100 : quality);
    params.count = 1;
    params.param[0].guid = (guid_t){ 0x1d5be4b5, 0xfa4a, 0x452d, { 0x9c, 0xdd, 0x5d, 0xb3, 0x51, 0x05, 0xe7, 0xeb } };
    params.param[0].count = 1;
    params.param[0].type = 4; /* long */
    params.param[0].value = &q;
    uint16_t *file = to_utf16(target);
    ok = GdipSaveImageToFile(output, file, &clsid, format == FMT_JPEG ? &params : NULL) == 0;
    free(file);
    if (ok)
        set_file_dpi(target, format, xres * outW / w, yres * outH / h);
    report(progress, 100);
done:
    if (graphics) GdipDeleteGraphics(graphics);
    if (output) GdipDisposeImage(output);
    if (source) GdipDisposeImage(source);
    free(bgr);
    return ok;
}

int ImageInpter(uint8_t *data, int w, int h, int channels, float xres, float yres, int method,
                int outW, int outH, const char *cachePath, const char *target, int format,
                int quality, progress_cb progress)
{
    int srcStride = (w * channels + 3) & ~3;
    return resize_and_save(data, w, h, srcStride, channels, xres, yres, method, outW, outH,
                           target, format, quality, progress);
}

/* Marshalled as a one-byte bool by the caller. */
uint8_t ImageInpter2(uint8_t *data, int w, int h, int channels, float xres, float yres, int method,
                     int outW, int outH, const char *target, int format, int quality,
                     progress_cb progress)
{
    int srcStride = (w * channels + 3) & ~3;
    return (uint8_t)resize_and_save(data, w, h, srcStride, channels, xres, yres, method, outW,
                                    outH, target, format, quality, progress);
}

static uint8_t *read_rows(const char *path, int stride, int h)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    uint8_t *rows = malloc((size_t)stride * h);
    if (rows && fread(rows, 1, (size_t)stride * h, f) != (size_t)stride * h) {
        free(rows);
        rows = NULL;
    }
    fclose(f);
    return rows;
}

/* A WIA scan's .norderix file is the driver's TIFF with the description appended (a TWAIN
   scan's holds the rows themselves): decoded with GDI+ into rows of 1 or 3 samples. */
static uint8_t *read_tiff_rows(const char *path, int w, int h, int channels, int *stride)
{
    FILE *f = fopen(path, "rb");
    unsigned char magic[4] = { 0 };
    size_t n = f ? fread(magic, 1, 4, f) : 0;
    if (f)
        fclose(f);
    if (n != 4 || !(memcmp(magic, "II*\0", 4) == 0 || memcmp(magic, "MM\0*", 4) == 0) || (channels != 1 && channels != 3))
        return NULL;
    start_gdiplus();
    uint16_t *wpath = to_utf16(path);
    void *image = NULL;
    uint8_t *rows = NULL;
    bitmap_data_t data;
    rect_t rect = { 0, 0, w, h };
    if (GdipLoadImageFromFile(wpath, &image) == 0 && GdipBitmapLockBits(image, &rect, 1, 0x00021808, &data) == 0) {
        *stride = (w * channels + 3) & ~3;
        rows = malloc((size_t)*stride * h);
        for (int y = 0; rows && y < h; y++)
            for (int x = 0; x < w; x++)
                for (int c = 0; c < channels; c++)
                    rows[(size_t)*stride * y + x * channels + c] = data.scan0[(size_t)data.stride * y + 3 * x + c];
        GdipBitmapUnlockBits(image, &data);
    }
    if (image)
        GdipDisposeImage(image);
    free(wpath);
    return rows;
}

int SaveToTarget(const char *rawPath, const char *target, int w, int h, int stride, int depth,
                 float xres, float yres, int format, int quality, progress_cb progress)
{
    uint8_t *rows = read_tiff_rows(rawPath, w, h, depth / 8, &stride);
    if (!rows)
        rows = read_rows(rawPath, stride, h);
    if (!rows)
        return 0;
    int ok = resize_and_save(rows, w, h, stride, depth / 8, xres, yres, 11, w, h, target, format,
                             quality, progress);
    free(rows);
    return ok;
}

int SaveToScaleTiff(const char *rawPath, const char *target, int w, int h, int stride, int depth,
                    float xOriginal, float yOriginal, float xres, float yres, int format,
                    int quality, progress_cb progress)
{
    uint8_t *rows = read_tiff_rows(rawPath, w, h, depth / 8, &stride);
    if (!rows)
        rows = read_rows(rawPath, stride, h);
    if (!rows)
        return 0;
    int outW = xOriginal > 0 ? (int)(w * xres / xOriginal + 0.5f) : w;
    int outH = yOriginal > 0 ? (int)(h * yres / yOriginal + 0.5f) : h;
    int ok = resize_and_save(rows, w, h, stride, depth / 8, xOriginal, yOriginal, 11,
                             outW > 0 ? outW : 1, outH > 0 ? outH : 1, target, format, quality,
                             progress);
    free(rows);
    return ok;
}
