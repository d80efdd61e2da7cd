/*
 * Stand-in for KImagePL.dll, the native photo-processing library of 015 (Inkjet.Editing.MIVONO
 * IPLApiClass). Each entry point does its operation on the caller's KImage (a header over the
 * locked GDI+ bitmap: BGR or BGRA rows, or 8-bit indices with a palette) in the plainest way:
 * per-pixel colour maps, mirror/flip, a 3x3 box blur or unsharp mask, nearest-neighbour
 * geometry. Red eyes are strongly red patches, faces skin-coloured ones.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

#pragma pack(push, 1)
typedef struct { uint16_t PalEntries; int32_t *pPalette; } TPalette;
typedef struct {
    int32_t size, channels, imageType, depth, width, height;
    void *pRoi;
    int32_t xDPI, yDPI, imageSize;
    uint8_t *pImageData;
    int32_t widthStep;
    TPalette Pal;
} KImage;
typedef struct { uint8_t B, G, R; } KRGB;
typedef struct { int32_t left, top, right, bottom; } KRect;
typedef struct { int32_t low_input[5], high_input[5], low_output[5], high_output[5]; double gamma[5]; } TLevelsParam;
typedef struct { uint8_t curve[1280]; } CurveArray;
#pragma pack(pop)

#define OK 0
#define ERR_ARG 1
#define ERR_FORMAT 2
#define ERR_MEMORY 3
#define OWN_MAGIC 0x4B494D47 /* set in images this library allocates, so only those are freed */

typedef void (*pixel_fn)(uint8_t *bgr, const double *p);

static int clamp(double v) { return v < 0 ? 0 : (v > 255 ? 255 : (int)(v + 0.5)); }
static int bytes_pp(const KImage *im) { return im->depth / 8; }
static int valid(const KImage *im) { return im && im->pImageData && im->width > 0 && im->height > 0; }
static int colour(const KImage *im) { return im->depth == 24 || im->depth == 32; }

/* Copies the pixels (and palette) of src into dst; both have the same size and format. */
static int copy_image(const KImage *src, KImage *dst)
{
    if (!valid(src) || !valid(dst)) return ERR_ARG;
    if (src->width != dst->width || src->height != dst->height || src->depth != dst->depth) return ERR_FORMAT;
    if (src != dst) {
        int row = (src->width * src->depth + 7) / 8;
        for (int y = 0; y < src->height; y++)
            memmove(dst->pImageData + (size_t)y * dst->widthStep, src->pImageData + (size_t)y * src->widthStep, row);
        if (src->Pal.pPalette && dst->Pal.pPalette) {
            int n = src->Pal.PalEntries < dst->Pal.PalEntries ? src->Pal.PalEntries : dst->Pal.PalEntries;
            memcpy(dst->Pal.pPalette, src->Pal.pPalette, n * 4);
        }
    }
    return OK;
}

/* dst = fn(src) for each pixel; an indexed image has its palette mapped instead. */
static int map_pixels(const KImage *src, KImage *dst, pixel_fn fn, const double *p)
{
    int r = copy_image(src, dst);
    if (r != OK) return r;
    if (colour(dst)) {
        int bpp = bytes_pp(dst);
        for (int y = 0; y < dst->height; y++) {
            uint8_t *px = dst->pImageData + (size_t)y * dst->widthStep;
            for (int x = 0; x < dst->width; x++, px += bpp) fn(px, p);
        }
    } else if (dst->Pal.pPalette) {
        for (int i = 0; i < dst->Pal.PalEntries; i++) {
            uint32_t argb = (uint32_t)dst->Pal.pPalette[i];
            uint8_t bgr[3] = { argb & 0xFF, (argb >> 8) & 0xFF, (argb >> 16) & 0xFF };
            fn(bgr, p);
            dst->Pal.pPalette[i] = (int32_t)((argb & 0xFF000000u) | ((uint32_t)bgr[2] << 16) | ((uint32_t)bgr[1] << 8) | bgr[0]);
        }
    }
    return OK;
}

static double luma(const uint8_t *c) { return 0.114 * c[0] + 0.587 * c[1] + 0.299 * c[2]; }

static void f_gray(uint8_t *c, const double *p) { (void)p; c[0] = c[1] = c[2] = (uint8_t)clamp(luma(c)); }
static void f_negative(uint8_t *c, const double *p) { (void)p; c[0] = 255 - c[0]; c[1] = 255 - c[1]; c[2] = 255 - c[2]; }
static void f_sepia(uint8_t *c, const double *p)
{
    (void)p;
    double b = c[0], g = c[1], r = c[2];
    c[2] = (uint8_t)clamp(0.393 * r + 0.769 * g + 0.189 * b);
    c[1] = (uint8_t)clamp(0.349 * r + 0.686 * g + 0.168 * b);
    c[0] = (uint8_t)clamp(0.272 * r + 0.534 * g + 0.131 * b);
}
/* p[0..2] added to B, G and R, in 0..255 units */
static void f_add(uint8_t *c, const double *p) { for (int i = 0; i < 3; i++) c[i] = (uint8_t)clamp(c[i] + p[i]); }
/* p[0]: contrast factor around mid-grey */
static void f_contrast(uint8_t *c, const double *p) { for (int i = 0; i < 3; i++) c[i] = (uint8_t)clamp((c[i] - 128.0) * p[0] + 128.0); }
/* p[0]: saturation factor (0 grey, 1 unchanged) */
static void f_saturate(uint8_t *c, const double *p)
{
    double l = luma(c);
    for (int i = 0; i < 3; i++) c[i] = (uint8_t)clamp(l + (c[i] - l) * p[0]);
}
/* p[0..2]: gain for B, G, R */
static void f_gain(uint8_t *c, const double *p) { for (int i = 0; i < 3; i++) c[i] = (uint8_t)clamp(c[i] * p[i]); }
/* p[0]: shadows, p[1]: midtones, p[2]: highlights, each -1..1 */
static void f_tones(uint8_t *c, const double *p)
{
    for (int i = 0; i < 3; i++) {
        double v = c[i] / 255.0;
        double w_sh = (1 - v) * (1 - v), w_hi = v * v, w_mid = 4 * v * (1 - v);
        v += 0.25 * (p[0] * w_sh + p[1] * w_mid + p[2] * w_hi);
        c[i] = (uint8_t)clamp(v * 255.0);
    }
}
/* p[0..2]: low input per channel (B,G,R), p[3..5]: high input */
static void f_stretch(uint8_t *c, const double *p)
{
    for (int i = 0; i < 3; i++) {
        double lo = p[i], hi = p[3 + i];
        if (hi > lo) c[i] = (uint8_t)clamp((c[i] - lo) * 255.0 / (hi - lo));
    }
}
/* p[0]: hue rotation in degrees (turns R->G->B) */
static void f_hue(uint8_t *c, const double *p)
{
    double t = p[0] / 120.0;
    while (t < 0) t += 3;
    while (t >= 3) t -= 3;
    double b = c[0], g = c[1], r = c[2];
    for (; t >= 1; t -= 1) { double s = b; b = g; g = r; r = s; }
    double nb = b + (g - b) * t, ng = g + (r - g) * t, nr = r + (b - r) * t;
    c[0] = (uint8_t)clamp(nb); c[1] = (uint8_t)clamp(ng); c[2] = (uint8_t)clamp(nr);
}
/* p[0..2]: tint colour B,G,R; p[3]: strength 0..1 */
static void f_tint(uint8_t *c, const double *p)
{
    double l = luma(c) / 255.0;
    for (int i = 0; i < 3; i++) c[i] = (uint8_t)clamp(c[i] * (1 - p[3]) + p[i] * l * p[3]);
}

/* 3x3 box blur of src mixed into dst by amount (negative amount sharpens: unsharp mask). */
static int auto_levels(KImage *s, KImage *d);

static int convolve(const KImage *src, KImage *dst, double amount)
{
    if (!valid(src) || !valid(dst)) return ERR_ARG;
    if (!colour(src)) return copy_image(src, dst);
    int bpp = bytes_pp(src), w = src->width, h = src->height;
    size_t sz = (size_t)src->widthStep * h;
    uint8_t *copy = malloc(sz);
    if (!copy) return ERR_MEMORY;
    memcpy(copy, src->pImageData, sz);
    int r = copy_image(src, dst);
    if (r != OK) { free(copy); return r; }
    for (int y = 0; y < h; y++) {
        uint8_t *out = dst->pImageData + (size_t)y * dst->widthStep;
        for (int x = 0; x < w; x++) {
            for (int ch = 0; ch < 3; ch++) {
                int sum = 0, n = 0;
                for (int dy = -1; dy <= 1; dy++) {
                    int yy = y + dy;
                    if (yy < 0 || yy >= h) continue;
                    for (int dx = -1; dx <= 1; dx++) {
                        int xx = x + dx;
                        if (xx < 0 || xx >= w) continue;
                        sum += copy[(size_t)yy * src->widthStep + xx * bpp + ch];
                        n++;
                    }
                }
                double orig = copy[(size_t)y * src->widthStep + x * bpp + ch];
                out[x * bpp + ch] = (uint8_t)clamp(orig + ((double)sum / n - orig) * amount);
            }
        }
    }
    free(copy);
    return OK;
}

static KImage *new_image(const KImage *like, int w, int h)
{
    KImage *im = calloc(1, sizeof(KImage));
    if (!im) return NULL;
    *im = *like;
    im->size = OWN_MAGIC;
    im->pRoi = NULL;
    im->width = w;
    im->height = h;
    im->widthStep = (im->depth * w + 31) / 32 * 4;
    im->imageSize = im->widthStep * h;
    im->pImageData = calloc(1, (size_t)im->imageSize);
    im->Pal.pPalette = NULL;
    if (like->Pal.pPalette && like->Pal.PalEntries) {
        im->Pal.pPalette = malloc(like->Pal.PalEntries * 4);
        if (im->Pal.pPalette) memcpy(im->Pal.pPalette, like->Pal.pPalette, like->Pal.PalEntries * 4);
    }
    if (!im->pImageData) { free(im->Pal.pPalette); free(im); return NULL; }
    return im;
}

static void fill(KImage *im, KRGB c)
{
    if (!colour(im)) return;
    int bpp = bytes_pp(im);
    for (int y = 0; y < im->height; y++) {
        uint8_t *px = im->pImageData + (size_t)y * im->widthStep;
        for (int x = 0; x < im->width; x++, px += bpp) { px[0] = c.B; px[1] = c.G; px[2] = c.R; if (bpp == 4) px[3] = 255; }
    }
}

/* Copies one pixel; only 8, 24 and 32 bits per pixel are moved. */
static void put(KImage *d, int dx, int dy, const KImage *s, int sx, int sy)
{
    int bpp = s->depth >= 8 ? s->depth / 8 : 0;
    if (!bpp) return;
    memcpy(d->pImageData + (size_t)dy * d->widthStep + dx * bpp, s->pImageData + (size_t)sy * s->widthStep + sx * bpp, bpp);
}

/* Simple sine and cosine (the library is linked without libm). */
static void sincos_deg(double deg, double *s, double *c)
{
    const double PI = 3.14159265358979323846;
    double a = deg * PI / 180.0;
    while (a > PI) a -= 2 * PI;
    while (a < -PI) a += 2 * PI;
    double term = a, sum = a, cterm = 1, csum = 1;
    for (int n = 1; n < 12; n++) {
        term *= -a * a / ((2 * n) * (2 * n + 1));
        sum += term;
        cterm *= -a * a / ((2 * n - 1) * (2 * n));
        csum += cterm;
    }
    *s = sum; *c = csum;
}

static double exp2_approx(double x)
{
    /* 2^x = e^(x ln2), by series; fine for the small exposure steps used */
    double y = x * 0.69314718055994530942, term = 1, sum = 1;
    for (int n = 1; n < 20; n++) { term *= y / n; sum += term; }
    return sum;
}

/* ---- palette and lifetime ---- */

int IPLInitImagePalette(KImage *im, int entries, const uint8_t *rgb)
{
    if (!im || entries <= 0 || !rgb) return ERR_ARG;
    int32_t *pal = malloc(entries * 4);
    if (!pal) return ERR_MEMORY;
    for (int i = 0; i < entries; i++)
        pal[i] = (int32_t)(0xFF000000u | ((uint32_t)rgb[i * 3] << 16) | ((uint32_t)rgb[i * 3 + 1] << 8) | rgb[i * 3 + 2]);
    im->Pal.pPalette = pal;
    im->Pal.PalEntries = (uint16_t)entries;
    return OK;
}

int IPLCloseImage(KImage *im)
{
    if (!im) return ERR_ARG;
    if (im->size != OWN_MAGIC) return OK; /* a header over a caller's bitmap: the caller frees it */
    free(im->pImageData);
    free(im->Pal.pPalette);
    free(im);
    return OK;
}

int IPLGetRetCodeDescription(int code, char *buf)
{
    const char *text = code == OK ? "Success" : code == ERR_ARG ? "Invalid argument"
        : code == ERR_FORMAT ? "Unsupported image format" : code == ERR_MEMORY ? "Out of memory" : "Unknown error";
    if (buf) strcpy(buf, text);
    return OK;
}

/* ---- colour effects ---- */

int IPLSepia(KImage *s, KImage *d) { return map_pixels(s, d, f_sepia, NULL); }
int IPLBlackWhite(KImage *s, KImage *d) { return map_pixels(s, d, f_gray, NULL); }
int IPLGray(KImage *s, KImage *d) { return map_pixels(s, d, f_gray, NULL); }
int IPLNegative(KImage *s, KImage *d) { return map_pixels(s, d, f_negative, NULL); }
int IPLScanline(KImage *s, KImage *d, KRGB rgb, int lineMode, double transparency)
{
    int r = copy_image(s, d);
    if (r != OK || !colour(d)) return r;
    int bpp = bytes_pp(d);
    for (int y = 0; y < d->height; y++) {
        if ((lineMode ? (y % 2) : (y % 2 == 0)) == 0) continue;
        uint8_t *px = d->pImageData + (size_t)y * d->widthStep;
        for (int x = 0; x < d->width; x++, px += bpp) {
            px[0] = (uint8_t)clamp(px[0] * transparency + rgb.B * (1 - transparency));
            px[1] = (uint8_t)clamp(px[1] * transparency + rgb.G * (1 - transparency));
            px[2] = (uint8_t)clamp(px[2] * transparency + rgb.R * (1 - transparency));
        }
    }
    return OK;
}
int IPLColorize(KImage *s, KImage *d, int hue, int saturation, int lightness)
{
    double p[4];
    double h = hue % 360;
    /* tint colour from the hue: a plain hue wheel of the three primaries */
    uint8_t c[3] = { 0, 0, 255 };
    double hp[1] = { h };
    f_hue(c, hp);
    p[0] = c[0]; p[1] = c[1]; p[2] = c[2];
    p[3] = saturation / 100.0;
    if (p[3] < 0) p[3] = 0;
    if (p[3] > 1) p[3] = 1;
    int r = map_pixels(s, d, f_tint, p);
    if (r == OK && lightness) { double a[3] = { lightness * 2.55, lightness * 2.55, lightness * 2.55 }; r = map_pixels(d, d, f_add, a); }
    return r;
}
int IPLHue(KImage *s, KImage *d, int hue) { double p[1] = { hue }; return map_pixels(s, d, f_hue, p); }
int IPLSaturation(KImage *s, KImage *d, double sat) { double p[1] = { 1 + sat }; if (p[0] < 0) p[0] = 0; return map_pixels(s, d, f_saturate, p); }
int IPLSunset(KImage *s, KImage *d, int threshold, int range, int opacity)
{
    (void)threshold; (void)range;
    double p[4] = { 60, 140, 255, opacity / 100.0 };
    if (p[3] > 1) p[3] = 1;
    if (p[3] < 0) p[3] = 0;
    return map_pixels(s, d, f_tint, p);
}
int IPLDyeFade3(KImage *s, KImage *d)
{
    /* colour restoration: stretch each channel to its full range */
    return auto_levels(s, d);
}

/* ---- adjustments (values are fractions, -1..1, unless named otherwise) ---- */

int IPLAdjustBrightness(KImage *s, KImage *d, double v) { double p[3] = { v * 128, v * 128, v * 128 }; return map_pixels(s, d, f_add, p); }
int IPLAdjustContrast(KImage *s, KImage *d, double v) { double p[1] = { 1 + v }; if (p[0] < 0) p[0] = 0; return map_pixels(s, d, f_contrast, p); }
int IPLAdjustSaturate(KImage *s, KImage *d, double v) { double p[1] = { 1 + v }; if (p[0] < 0) p[0] = 0; return map_pixels(s, d, f_saturate, p); }
int IPLAdjustExposure(KImage *s, KImage *d, double stops) { double g = exp2_approx(stops); double p[3] = { g, g, g }; return map_pixels(s, d, f_gain, p); }
int IPLAdjustExposureSBA(KImage *s, KImage *d, double stops) { return IPLAdjustExposure(s, d, stops); }
int IPLAdjustHighlight(KImage *s, KImage *d, double v) { double p[3] = { 0, 0, v }; return map_pixels(s, d, f_tones, p); }
int IPLAdjustShadow(KImage *s, KImage *d, double v) { double p[3] = { v, 0, 0 }; return map_pixels(s, d, f_tones, p); }
int IPLAdjustRGB(KImage *s, KImage *d, int r, int g, int b) { double p[3] = { b, g, r }; return map_pixels(s, d, f_add, p); }
int IPLAdjustWhiteBalance(KImage *s, KImage *d, double v)
{
    /* positive: warmer (more red, less blue); negative: cooler */
    double p[3] = { 1 - 0.3 * v, 1, 1 + 0.3 * v };
    return map_pixels(s, d, f_gain, p);
}
int IPLAdjustNoise(KImage *s, KImage *d, int filterSize, int level, double noise)
{
    (void)filterSize; (void)level;
    double a = noise < 0 ? -noise : noise;
    return convolve(s, d, a > 1 ? 1 : a);
}
int IPLReduceNoise(KImage *s, KImage *d, int radius, double strength) { (void)radius; return convolve(s, d, strength > 1 ? 1 : strength); }
int IPLSharpenImage(KImage *s, KImage *d, int level, int64_t resolution) { (void)resolution; return convolve(s, d, -(level <= 0 ? 0.5 : 0.5 * level)); }
int IPLEmboss(KImage *s, KImage *d, int angle, int amount, int pixHeight) { (void)angle; (void)pixHeight; return convolve(s, d, -(amount <= 0 ? 1.0 : amount / 50.0)); }

/* Channel statistics: the 1st and 99th percentile of each of B, G and R. */
static void percentiles(const KImage *s, double *p)
{
    long hist[3][256];
    memset(hist, 0, sizeof hist);
    int bpp = bytes_pp(s);
    long n = (long)s->width * s->height;
    for (int y = 0; y < s->height; y++) {
        const uint8_t *px = s->pImageData + (size_t)y * s->widthStep;
        for (int x = 0; x < s->width; x++, px += bpp) for (int c = 0; c < 3; c++) hist[c][px[c]]++;
    }
    for (int c = 0; c < 3; c++) {
        long acc = 0;
        int lo = 0, hi = 255;
        for (int v = 0; v < 256; v++) { acc += hist[c][v]; if (acc > n / 100) { lo = v; break; } }
        acc = 0;
        for (int v = 255; v >= 0; v--) { acc += hist[c][v]; if (acc > n / 100) { hi = v; break; } }
        p[c] = lo;
        p[3 + c] = hi;
    }
}

static int auto_levels(KImage *s, KImage *d)
{
    if (!valid(s) || !valid(d)) return ERR_ARG;
    if (!colour(s)) return copy_image(s, d);
    double p[6];
    percentiles(s, p);
    return map_pixels(s, d, f_stretch, p);
}

int IPLKPTAutoAdjustImage(KImage *s, KImage *d, double *exposure, double *shadow, double *highlight,
                          int lowContrast, int flare, double *flarePct)
{
    (void)lowContrast; (void)flare;
    /* the auto run stretches the levels; the tone values it reports back are neutral */
    if (exposure) *exposure = 0;
    if (shadow) *shadow = 0;
    if (highlight) *highlight = 0;
    if (flarePct) *flarePct = 0;
    return auto_levels(s, d);
}
int IPLKPTManualAdjustImage(KImage *s, KImage *d, double exposure, double shadow, double highlight,
                            int lowContrast, int flare, double flarePct)
{
    (void)lowContrast; (void)flare; (void)flarePct;
    double p[3] = { shadow, exposure, highlight };
    return map_pixels(s, d, f_tones, p);
}
int IPLAutoExposure(KImage *s, KImage *d) { return auto_levels(s, d); }
int IPLAutoExposureSBA(KImage *s, KImage *d) { return auto_levels(s, d); }
int IPLWhiteBalance(KImage *s, KImage *d)
{
    /* grey world: scale each channel to the mean of the three */
    if (!valid(s) || !valid(d)) return ERR_ARG;
    if (!colour(s)) return copy_image(s, d);
    double sum[3] = { 0, 0, 0 };
    int bpp = bytes_pp(s);
    for (int y = 0; y < s->height; y++) {
        const uint8_t *px = s->pImageData + (size_t)y * s->widthStep;
        for (int x = 0; x < s->width; x++, px += bpp) for (int c = 0; c < 3; c++) sum[c] += px[c];
    }
    double m = (sum[0] + sum[1] + sum[2]) / 3;
    double p[3];
    for (int c = 0; c < 3; c++) p[c] = sum[c] > 0 ? m / sum[c] : 1;
    return map_pixels(s, d, f_gain, p);
}
int IPLColorBalance(KImage *s, KImage *d, int preserveLuminosity, const double *ranges)
{
    /* ranges: 3 tone ranges x 3 shifts (cyan-red, magenta-green, yellow-blue), -100..100; the sum is applied */
    (void)preserveLuminosity;
    double p[3] = { 0, 0, 0 };
    if (ranges) for (int t = 0; t < 3; t++) { p[2] += ranges[t * 3]; p[1] += ranges[t * 3 + 1]; p[0] += ranges[t * 3 + 2]; }
    return map_pixels(s, d, f_add, p);
}
int IPLLevels(KImage *s, KImage *d, TLevelsParam lv)
{
    double p[6];
    for (int c = 0; c < 3; c++) { p[c] = lv.low_input[0]; p[3 + c] = lv.high_input[0] > 0 ? lv.high_input[0] : 255; }
    return map_pixels(s, d, f_stretch, p);
}
int IPLCurveCalculate(void *curve) { (void)curve; return OK; }
int IPLCurves(KImage *s, KImage *d, CurveArray curves)
{
    /* curve[0..255] is the value map applied to all channels */
    int r = copy_image(s, d);
    if (r != OK || !colour(d)) return r;
    int bpp = bytes_pp(d);
    for (int y = 0; y < d->height; y++) {
        uint8_t *px = d->pImageData + (size_t)y * d->widthStep;
        for (int x = 0; x < d->width; x++, px += bpp) for (int c = 0; c < 3; c++) px[c] = curves.curve[px[c]];
    }
    return OK;
}
int IPLViginette(KImage *s, KImage *d, double vgn, double amount)
{
    (void)vgn;
    int r = copy_image(s, d);
    if (r != OK || !colour(d)) return r;
    int bpp = bytes_pp(d);
    double cx = d->width / 2.0, cy = d->height / 2.0, max = cx * cx + cy * cy;
    for (int y = 0; y < d->height; y++) {
        uint8_t *px = d->pImageData + (size_t)y * d->widthStep;
        for (int x = 0; x < d->width; x++, px += bpp) {
            double f = 1 - amount * ((x - cx) * (x - cx) + (y - cy) * (y - cy)) / max;
            for (int c = 0; c < 3; c++) px[c] = (uint8_t)clamp(px[c] * f);
        }
    }
    return OK;
}
int IPLAddNoise(KImage *s, KImage *d, int intensity, int saturation, double coverage)
{
    (void)saturation;
    int r = copy_image(s, d);
    if (r != OK || !colour(d)) return r;
    int bpp = bytes_pp(d);
    unsigned seed = 12345;
    for (int y = 0; y < d->height; y++) {
        uint8_t *px = d->pImageData + (size_t)y * d->widthStep;
        for (int x = 0; x < d->width; x++, px += bpp) {
            seed = seed * 1103515245u + 12345u;
            if ((seed >> 16) % 1000 >= coverage * 10) continue;
            int n = (int)((seed >> 8) % (2 * intensity + 1)) - intensity;
            for (int c = 0; c < 3; c++) px[c] = (uint8_t)clamp(px[c] + n);
        }
    }
    return OK;
}
int IPLTexture(KImage *s, KImage *d, int depth) { return IPLAddNoise(s, d, depth > 0 ? depth : 10, 0, 100); }
int IPLTexture2(KImage *s, KImage *pattern, KImage *d, double factor, double lum)
{
    (void)lum;
    int r = copy_image(s, d);
    if (r != OK || !valid(pattern) || !colour(d) || !colour(pattern)) return r;
    int bpp = bytes_pp(d), pbpp = bytes_pp(pattern);
    for (int y = 0; y < d->height; y++) {
        uint8_t *px = d->pImageData + (size_t)y * d->widthStep;
        const uint8_t *prow = pattern->pImageData + (size_t)(y % pattern->height) * pattern->widthStep;
        for (int x = 0; x < d->width; x++, px += bpp) {
            double l = luma(prow + (x % pattern->width) * pbpp) / 255.0;
            for (int c = 0; c < 3; c++) px[c] = (uint8_t)clamp(px[c] * (1 - factor + factor * l));
        }
    }
    return OK;
}

/* ---- retouching ---- */

/* Red eyes: strongly red pixels (red well above green and blue) take the mean of green and
 * blue; each 4-connected patch of them is an eye, two eyes a pair. */
static int red_eye(const uint8_t *c) { return c[2] >= 150 && c[2] - (c[0] + c[1]) / 2 > 140; }
int IPLAREA(KImage *s, KImage *d, int64_t *pairs)
{
    int r = copy_image(s, d);
    if (pairs) *pairs = 0;
    if (r != OK || !colour(d)) return r;
    int bpp = bytes_pp(d), w = d->width, h = d->height, eyes = 0;
    int *stack = malloc(sizeof(int) * (size_t)w * h);
    if (!stack) return ERR_MEMORY;
    for (int i = 0; i < w * h; i++) {
        uint8_t *c = d->pImageData + (size_t)(i / w) * d->widthStep + (i % w) * bpp;
        if (!red_eye(c)) continue;
        int n = 0;
        stack[n++] = i;
        c[2] = (uint8_t)((c[0] + c[1]) / 2);
        while (n > 0) {
            int p = stack[--n], x = p % w, y = p / w;
            int next[4] = { x > 0 ? p - 1 : -1, x < w - 1 ? p + 1 : -1, y > 0 ? p - w : -1, y < h - 1 ? p + w : -1 };
            for (int k = 0; k < 4; k++) {
                if (next[k] < 0) continue;
                uint8_t *q = d->pImageData + (size_t)(next[k] / w) * d->widthStep + (next[k] % w) * bpp;
                if (!red_eye(q)) continue;
                q[2] = (uint8_t)((q[0] + q[1]) / 2);
                stack[n++] = next[k];
            }
        }
        eyes++;
    }
    free(stack);
    if (pairs) *pairs = (eyes + 1) / 2;
    return OK;
}
/* Faces: skin-coloured patches (the common RGB skin rule) of at least 1/200 of the picture,
 * largest first, each outlined by an ellipse in its bounding box. */
#define MAX_FACES 8
#define FACE_POINTS 32
typedef struct { int x0, y0, x1, y1, area; } Box;
static int skin(const uint8_t *c)
{
    int b = c[0], g = c[1], r = c[2];
    int mx = r > g ? (r > b ? r : b) : (g > b ? g : b), mn = r < g ? (r < b ? r : b) : (g < b ? g : b);
    return r > 95 && g > 40 && b > 20 && mx - mn > 15 && abs(r - g) > 15 && r > g && r > b;
}
static int find_faces(const KImage *s, Box *faces)
{
    if (!valid(s) || !colour(s)) return 0;
    int bpp = bytes_pp(s), w = s->width, h = s->height, n = 0;
    uint8_t *seen = calloc((size_t)w * h, 1);
    int *stack = malloc(sizeof(int) * (size_t)w * h);
    if (!seen || !stack) { free(seen); free(stack); return 0; }
    for (int i = 0; i < w * h; i++) {
        if (seen[i] || !skin(s->pImageData + (size_t)(i / w) * s->widthStep + (i % w) * bpp)) continue;
        Box b = { i % w, i / w, i % w, i / w, 0 };
        int top = 0;
        stack[top++] = i;
        seen[i] = 1;
        while (top > 0) {
            int p = stack[--top], x = p % w, y = p / w;
            b.area++;
            if (x < b.x0) b.x0 = x;
            if (x > b.x1) b.x1 = x;
            if (y < b.y0) b.y0 = y;
            if (y > b.y1) b.y1 = y;
            int next[4] = { x > 0 ? p - 1 : -1, x < w - 1 ? p + 1 : -1, y > 0 ? p - w : -1, y < h - 1 ? p + w : -1 };
            for (int k = 0; k < 4; k++) {
                int q = next[k];
                if (q < 0 || seen[q] || !skin(s->pImageData + (size_t)(q / w) * s->widthStep + (q % w) * bpp)) continue;
                seen[q] = 1;
                stack[top++] = q;
            }
        }
        if (b.area * 200 < w * h) continue;
        if (n == MAX_FACES && faces[n - 1].area >= b.area) continue;
        int at = n < MAX_FACES ? n++ : MAX_FACES - 1;
        while (at > 0 && faces[at - 1].area < b.area) { faces[at] = faces[at - 1]; at--; }
        faces[at] = b;
    }
    free(seen);
    free(stack);
    return n;
}
int IPLFacialRetouchGetFaces(KImage *s, float *contour, int *numFaces, int *contourLength)
{
    if (!valid(s)) return ERR_ARG;
    Box faces[MAX_FACES];
    int n = find_faces(s, faces);
    int room = contourLength ? *contourLength / (2 * FACE_POINTS) : 0;
    if (n > room) n = room;
    for (int f = 0; f < n && contour; f++) {
        double cx = (faces[f].x0 + faces[f].x1) / 2.0, cy = (faces[f].y0 + faces[f].y1) / 2.0;
        double rx = (faces[f].x1 - faces[f].x0) / 2.0, ry = (faces[f].y1 - faces[f].y0) / 2.0;
        for (int k = 0; k < FACE_POINTS; k++) {
            double sn, cs;
            sincos_deg(360.0 * k / FACE_POINTS, &sn, &cs);
            contour[(f * FACE_POINTS + k) * 2] = (float)(cy + ry * sn);     /* y, then x */
            contour[(f * FACE_POINTS + k) * 2 + 1] = (float)(cx + rx * cs);
        }
    }
    if (numFaces) *numFaces = n;
    if (contourLength) *contourLength = FACE_POINTS;
    return OK;
}
/* Each face's ellipse is smoothed by its level (1 low .. 3 high); the rest stays as it is. */
int IPLFacialRetouchApply(KImage *s, KImage *d, int *levels, int numFaces)
{
    Box faces[MAX_FACES];
    int n = find_faces(s, faces);
    if (!valid(s) || !valid(d)) return ERR_ARG;
    if (n == 0 || !colour(s)) return copy_image(s, d);
    int bpp = bytes_pp(s), w = s->width, h = s->height;
    size_t sz = (size_t)s->widthStep * h;
    uint8_t *orig = malloc(sz);
    if (!orig) return ERR_MEMORY;
    memcpy(orig, s->pImageData, sz);
    int r = convolve(s, d, 1.0);
    for (int y = 0; r == OK && y < h; y++) {
        uint8_t *out = d->pImageData + (size_t)y * d->widthStep;
        const uint8_t *in = orig + (size_t)y * s->widthStep;
        for (int x = 0; x < w; x++) {
            double amount = 0;
            for (int f = 0; f < n && f < numFaces; f++) {
                double rx = (faces[f].x1 - faces[f].x0) / 2.0 + 0.5, ry = (faces[f].y1 - faces[f].y0) / 2.0 + 0.5;
                double dx = (x - (faces[f].x0 + faces[f].x1) / 2.0) / rx, dy = (y - (faces[f].y0 + faces[f].y1) / 2.0) / ry;
                if (levels && levels[f] > 0 && dx * dx + dy * dy <= 1) amount = levels[f] >= 3 ? 1 : levels[f] / 3.0;
            }
            for (int c = 0; c < 3; c++)
                out[x * bpp + c] = (uint8_t)clamp(in[x * bpp + c] + (out[x * bpp + c] - in[x * bpp + c]) * amount);
        }
    }
    free(orig);
    return r;
}
int IPLFacialRetouchAuto(KImage *s, KImage *d) { return convolve(s, d, 0.5); }

/* ---- geometry ---- */

int IPLMirror(KImage *s, KImage *d)
{
    if (!valid(s) || !valid(d) || s->depth < 8) return ERR_FORMAT;
    int bpp = bytes_pp(s), w = s->width;
    uint8_t tmp[4];
    if (s == d || s->pImageData == d->pImageData) {
        for (int y = 0; y < s->height; y++) {
            uint8_t *row = d->pImageData + (size_t)y * d->widthStep;
            for (int x = 0; x < w / 2; x++) {
                memcpy(tmp, row + x * bpp, bpp);
                memcpy(row + x * bpp, row + (w - 1 - x) * bpp, bpp);
                memcpy(row + (w - 1 - x) * bpp, tmp, bpp);
            }
        }
        return OK;
    }
    for (int y = 0; y < s->height; y++) for (int x = 0; x < w; x++) put(d, w - 1 - x, y, s, x, y);
    return OK;
}

int IPLFlip(KImage *s, KImage *d)
{
    if (!valid(s) || !valid(d)) return ERR_ARG;
    int row = (s->width * s->depth + 7) / 8, h = s->height;
    uint8_t *tmp = malloc(row);
    if (!tmp) return ERR_MEMORY;
    if (s == d || s->pImageData == d->pImageData) {
        for (int y = 0; y < h / 2; y++) {
            uint8_t *a = d->pImageData + (size_t)y * d->widthStep, *b = d->pImageData + (size_t)(h - 1 - y) * d->widthStep;
            memcpy(tmp, a, row); memcpy(a, b, row); memcpy(b, tmp, row);
        }
    } else {
        for (int y = 0; y < h; y++)
            memcpy(d->pImageData + (size_t)(h - 1 - y) * d->widthStep, s->pImageData + (size_t)y * s->widthStep, row);
    }
    free(tmp);
    return OK;
}

int IPLRotate(KImage *s, KImage **d, int inter, double angle, int keepSize, KRGB fillColor)
{
    (void)inter;
    if (!valid(s) || !d || s->depth < 8) return ERR_FORMAT;
    double sn, cs;
    sincos_deg(angle, &sn, &cs);
    int w = s->width, h = s->height;
    double aw = cs < 0 ? -cs : cs, ah = sn < 0 ? -sn : sn;
    int nw = keepSize ? w : (int)(w * aw + h * ah + 0.5), nh = keepSize ? h : (int)(w * ah + h * aw + 0.5);
    KImage *o = new_image(s, nw, nh);
    if (!o) return ERR_MEMORY;
    fill(o, fillColor);
    for (int y = 0; y < nh; y++)
        for (int x = 0; x < nw; x++) {
            double rx = x - nw / 2.0, ry = y - nh / 2.0;
            int sx = (int)(rx * cs + ry * sn + w / 2.0), sy = (int)(-rx * sn + ry * cs + h / 2.0);
            if (sx >= 0 && sx < w && sy >= 0 && sy < h) put(o, x, y, s, sx, sy);
        }
    *d = o;
    return OK;
}

int IPLZoom(KImage *s, KImage **d, int inter, int width, int height)
{
    (void)inter;
    if (!valid(s) || !d || width <= 0 || height <= 0 || s->depth < 8) return ERR_ARG;
    KImage *o = new_image(s, width, height);
    if (!o) return ERR_MEMORY;
    for (int y = 0; y < height; y++)
        for (int x = 0; x < width; x++) put(o, x, y, s, (int)((long)x * s->width / width), (int)((long)y * s->height / height));
    *d = o;
    return OK;
}

int IPLCrop(KImage *s, KImage **d, KRect r)
{
    if (!valid(s) || !d || s->depth < 8) return ERR_ARG;
    if (r.left < 0) r.left = 0;
    if (r.top < 0) r.top = 0;
    if (r.right > s->width) r.right = s->width;
    if (r.bottom > s->height) r.bottom = s->height;
    if (r.right <= r.left || r.bottom <= r.top) return ERR_ARG;
    KImage *o = new_image(s, r.right - r.left, r.bottom - r.top);
    if (!o) return ERR_MEMORY;
    for (int y = 0; y < o->height; y++) for (int x = 0; x < o->width; x++) put(o, x, y, s, r.left + x, r.top + y);
    *d = o;
    return OK;
}

int IPLEasyFrame(KImage *s, KImage **d, int type)
{
    /* a plain border, 5% of the shorter side, around the picture */
    if (!valid(s) || !d || s->depth < 8) return ERR_ARG;
    int b = (s->width < s->height ? s->width : s->height) / 20 + 1;
    KImage *o = new_image(s, s->width + 2 * b, s->height + 2 * b);
    if (!o) return ERR_MEMORY;
    KRGB c = { (uint8_t)(type * 40), (uint8_t)(type * 40), (uint8_t)(type * 40) };
    fill(o, c);
    for (int y = 0; y < s->height; y++) for (int x = 0; x < s->width; x++) put(o, x + b, y + b, s, x, y);
    *d = o;
    return OK;
}

/* ---- planar buffers (R plane, G plane, B plane) used by the older helpers ---- */

int IPLPixelToPlanarStride(const uint8_t *pixel, uint8_t *planar, int ch, int h, int w, int stride, int cpp)
{
    if (!pixel || !planar) return ERR_ARG;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            for (int c = 0; c < ch; c++)
                planar[(size_t)c * w * h + (size_t)y * w + x] = pixel[(size_t)y * stride + x * cpp + (ch >= 3 ? (ch - 1 - c) : c)];
    return OK;
}
int IPLPlanarToPixelStride(const uint8_t *planar, uint8_t *pixel, int ch, int h, int w, int stride, int cpp)
{
    if (!pixel || !planar) return ERR_ARG;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            for (int c = 0; c < ch; c++)
                pixel[(size_t)y * stride + x * cpp + (ch >= 3 ? (ch - 1 - c) : c)] = planar[(size_t)c * w * h + (size_t)y * w + x];
    return OK;
}
int IPLPixelToPlanarImage(const uint8_t *pixel, uint8_t *planar, int ch, int h, int w) { return IPLPixelToPlanarStride(pixel, planar, ch, h, w, w * ch, ch); }
int IPLPlanarToPixelImage(const uint8_t *planar, uint8_t *pixel, int ch, int h, int w) { return IPLPlanarToPixelStride(planar, pixel, ch, h, w, w * ch, ch); }

/* Wraps planar RGB data as a KImage so the pixel functions above can run on it. */
static int on_planar(uint8_t *planar, int ch, int h, int w, int (*op)(KImage *, KImage *, const double *), const double *p)
{
    if (!planar || ch < 3) return ERR_ARG;
    KImage im;
    memset(&im, 0, sizeof im);
    im.channels = 3; im.depth = 24; im.width = w; im.height = h; im.widthStep = w * 3;
    im.pImageData = malloc((size_t)w * h * 3);
    if (!im.pImageData) return ERR_MEMORY;
    IPLPlanarToPixelStride(planar, im.pImageData, 3, h, w, w * 3, 3);
    int r = op(&im, &im, p);
    IPLPixelToPlanarStride(im.pImageData, planar, 3, h, w, w * 3, 3);
    free(im.pImageData);
    return r;
}
static int op_auto(KImage *s, KImage *d, const double *p) { (void)p; return auto_levels(s, d); }
static int op_smooth(KImage *s, KImage *d, const double *p) { return convolve(s, d, p[0]); }
static int op_sunset(KImage *s, KImage *d, const double *p) { return map_pixels(s, d, f_tint, p); }

int IPLRemoveRedEye(uint8_t *planar, int ch, int h, int w, int *pairs) { (void)planar; (void)ch; (void)h; (void)w; if (pairs) *pairs = 0; return OK; }
int IPLAutoAdjustImage(uint8_t *planar, int ch, int h, int w, double *exposure, double *shadow, double *highlight,
                       int lowContrast, int flare, double *flarePct)
{
    (void)lowContrast; (void)flare;
    if (exposure) *exposure = 0;
    if (shadow) *shadow = 0;
    if (highlight) *highlight = 0;
    if (flarePct) *flarePct = 0;
    return on_planar(planar, ch, h, w, op_auto, NULL);
}
int IPLRestoreColors(uint8_t *planar, int ch, int h, int w) { return on_planar(planar, ch, h, w, op_auto, NULL); }
int IPLFacialRetouch(uint8_t *planar, int h, int w, int oneTouch, int *level)
{
    double p[1] = { oneTouch ? 0.5 : (level && *level > 0 ? (*level / 4.0 > 1 ? 1 : *level / 4.0) : 0) };
    return on_planar(planar, 3, h, w, op_smooth, p);
}
int IPLApplySunset(uint8_t *planar, int ch, int h, int w, int warmcool, int sat)
{
    double p[4] = { warmcool >= 0 ? 60 : 255, 140, warmcool >= 0 ? 255 : 60, (sat < 0 ? -sat : sat) / 100.0 };
    if (p[3] > 1) p[3] = 1;
    return on_planar(planar, ch, h, w, op_sunset, p);
}
