/* Stand-in for PDFCreator.dll, the native TIFF-to-PDF/RTF library that Velneto.IrisFX.Creator
   calls (Tiff2Pdf, Tiffs2Pdfs, Tiff2Rtf). It reads every page of the TIFF files through the
   system's libtiff (loaded at run time) and writes one image per page: a PDF with
   uncompressed RGB images, or an RTF with device-independent bitmaps. It has no OCR engine:
   a call asking for OCR is refused (returns 2). Returns 0 on success, 1 on a file error. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void TIFF;
static TIFF *(*pTIFFOpen)(const char *, const char *);
static int (*pTIFFGetField)(TIFF *, uint32_t, ...);
static int (*pTIFFReadRGBAImageOriented)(TIFF *, uint32_t, uint32_t, uint32_t *, int, int);
static int (*pTIFFReadDirectory)(TIFF *);
static void (*pTIFFClose)(TIFF *);
static void *(*pTIFFSetWarningHandler)(void *);

static int load_libtiff(void)
{
    static void *h;
    const char *names[] = { "libtiff.so.6", "libtiff.so.5", "libtiff.so", NULL };
    int i;
    if (h) return 1;
    for (i = 0; names[i] && !h; i++) h = dlopen(names[i], RTLD_NOW);
    if (!h) return 0;
    pTIFFOpen = (TIFF *(*)(const char *, const char *))dlsym(h, "TIFFOpen");
    pTIFFGetField = (int (*)(TIFF *, uint32_t, ...))dlsym(h, "TIFFGetField");
    pTIFFReadRGBAImageOriented = (int (*)(TIFF *, uint32_t, uint32_t, uint32_t *, int, int))dlsym(h, "TIFFReadRGBAImageOriented");
    pTIFFReadDirectory = (int (*)(TIFF *))dlsym(h, "TIFFReadDirectory");
    pTIFFClose = (void (*)(TIFF *))dlsym(h, "TIFFClose");
    pTIFFSetWarningHandler = (void *(*)(void *))dlsym(h, "TIFFSetWarningHandler");
    if (pTIFFSetWarningHandler) pTIFFSetWarningHandler(NULL);
    return pTIFFOpen && pTIFFGetField && pTIFFReadRGBAImageOriented && pTIFFReadDirectory && pTIFFClose;
}

/* One decoded page: RGB rows top to bottom, and its resolution in dots per inch. */
typedef struct { uint32_t w, h; float xdpi, ydpi; unsigned char *rgb; } Page;

typedef int (*PageSink)(void *ctx, const Page *page);

/* Calls sink for every page of every file, in order. */
static int for_each_page(char **files, int n, PageSink sink, void *ctx)
{
    int i;
    if (!load_libtiff()) return 1;
    for (i = 0; i < n; i++) {
        TIFF *tif = files[i] ? pTIFFOpen(files[i], "r") : NULL;
        if (!tif) return 1;
        do {
            Page p;
            uint32_t *raster, k;
            uint16_t unit = 2;
            float xr = 0, yr = 0;
            if (!pTIFFGetField(tif, 256, &p.w) || !pTIFFGetField(tif, 257, &p.h) || !p.w || !p.h) { pTIFFClose(tif); return 1; }
            pTIFFGetField(tif, 282, &xr);
            pTIFFGetField(tif, 283, &yr);
            pTIFFGetField(tif, 296, &unit);
            if (unit == 3) { xr *= 2.54f; yr *= 2.54f; }
            p.xdpi = xr > 1 ? xr : 72; p.ydpi = yr > 1 ? yr : p.xdpi;
            raster = malloc((size_t)p.w * p.h * 4);
            p.rgb = malloc((size_t)p.w * p.h * 3);
            if (!raster || !p.rgb || !pTIFFReadRGBAImageOriented(tif, p.w, p.h, raster, 1, 0)) {
                free(raster); free(p.rgb); pTIFFClose(tif); return 1;
            }
            for (k = 0; k < p.w * p.h; k++) {
                p.rgb[k * 3] = raster[k] & 0xff;
                p.rgb[k * 3 + 1] = (raster[k] >> 8) & 0xff;
                p.rgb[k * 3 + 2] = (raster[k] >> 16) & 0xff;
            }
            free(raster);
            k = sink(ctx, &p);
            free(p.rgb);
            if (k) { pTIFFClose(tif); return 1; }
        } while (pTIFFReadDirectory(tif));
        pTIFFClose(tif);
    }
    return 0;
}

/* ---- PDF ---- */
typedef struct { FILE *f; long *offs; int nobj, cap, npages, *pageobj; } Pdf;

static int pdf_obj(Pdf *d)
{
    if (d->nobj + 1 >= d->cap) { d->cap = d->cap * 2 + 16; d->offs = realloc(d->offs, d->cap * sizeof(long)); }
    d->nobj++;
    d->offs[d->nobj] = ftell(d->f);
    fprintf(d->f, "%d 0 obj\n", d->nobj);
    return d->nobj;
}

static int pdf_page(void *ctx, const Page *p)
{
    Pdf *d = ctx;
    double pw = p->w * 72.0 / p->xdpi, ph = p->h * 72.0 / p->ydpi;
    char content[128];
    int img, cont, page;
    img = pdf_obj(d);
    fprintf(d->f, "<< /Type /XObject /Subtype /Image /Width %u /Height %u /ColorSpace /DeviceRGB /BitsPerComponent 8 /Length %lu >>\nstream\n",
            p->w, p->h, (unsigned long)p->w * p->h * 3);
    fwrite(p->rgb, 1, (size_t)p->w * p->h * 3, d->f);
    fprintf(d->f, "\nendstream\nendobj\n");
    snprintf(content, sizeof content, "q %.2f 0 0 %.2f 0 0 cm /Im0 Do Q", pw, ph);
    cont = pdf_obj(d);
    fprintf(d->f, "<< /Length %lu >>\nstream\n%s\nendstream\nendobj\n", (unsigned long)strlen(content), content);
    page = pdf_obj(d);
    fprintf(d->f, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 %.2f %.2f] /Resources << /XObject << /Im0 %d 0 R >> >> /Contents %d 0 R >>\nendobj\n",
            pw, ph, img, cont);
    d->pageobj = realloc(d->pageobj, (d->npages + 1) * sizeof(int));
    d->pageobj[d->npages++] = page;
    return ferror(d->f);
}

static int write_pdf(char **files, int n, const char *out)
{
    Pdf d = { 0 };
    int i, rc;
    long xref;
    d.f = fopen(out, "wb");
    if (!d.f) return 1;
    fprintf(d.f, "%%PDF-1.4\n");
    d.nobj = 2; /* 1 catalog, 2 page tree: written last */
    d.cap = 16; d.offs = calloc(d.cap, sizeof(long));
    rc = for_each_page(files, n, pdf_page, &d);
    if (rc == 0 && d.npages > 0) {
        d.offs[1] = ftell(d.f);
        fprintf(d.f, "1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
        d.offs[2] = ftell(d.f);
        fprintf(d.f, "2 0 obj\n<< /Type /Pages /Count %d /Kids [", d.npages);
        for (i = 0; i < d.npages; i++) fprintf(d.f, " %d 0 R", d.pageobj[i]);
        fprintf(d.f, " ] >>\nendobj\n");
        xref = ftell(d.f);
        fprintf(d.f, "xref\n0 %d\n0000000000 65535 f \n", d.nobj + 1);
        for (i = 1; i <= d.nobj; i++) fprintf(d.f, "%010ld 00000 n \n", d.offs[i]);
        fprintf(d.f, "trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%ld\n%%%%EOF\n", d.nobj + 1, xref);
    } else {
        rc = 1;
    }
    if (fclose(d.f) != 0) rc = 1;
    free(d.offs); free(d.pageobj);
    if (rc) remove(out);
    return rc;
}

/* ---- RTF ---- */
typedef struct { FILE *f; int pages; } Rtf;

static void put_le(FILE *f, uint32_t v, int bytes)
{
    int i;
    for (i = 0; i < bytes; i++) fprintf(f, "%02x", (v >> (8 * i)) & 0xff);
}

static int rtf_page(void *ctx, const Page *p)
{
    Rtf *r = ctx;
    uint32_t stride = (p->w * 3 + 3) & ~3u, x;
    long y;
    if (r->pages++) fprintf(r->f, "\\page\n");
    fprintf(r->f, "{\\pict\\dibitmap0\\picw%u\\pich%u\\picwgoal%d\\pichgoal%d\n",
            p->w, p->h, (int)(p->w * 1440.0 / p->xdpi), (int)(p->h * 1440.0 / p->ydpi));
    /* BITMAPINFOHEADER, 24 bits, bottom-up rows */
    put_le(r->f, 40, 4); put_le(r->f, p->w, 4); put_le(r->f, p->h, 4); put_le(r->f, 1, 2); put_le(r->f, 24, 2);
    put_le(r->f, 0, 4); put_le(r->f, stride * p->h, 4); put_le(r->f, 2835, 4); put_le(r->f, 2835, 4); put_le(r->f, 0, 4); put_le(r->f, 0, 4);
    fprintf(r->f, "\n");
    for (y = (long)p->h - 1; y >= 0; y--) {
        const unsigned char *row = p->rgb + (size_t)y * p->w * 3;
        for (x = 0; x < p->w; x++) fprintf(r->f, "%02x%02x%02x", row[x * 3 + 2], row[x * 3 + 1], row[x * 3]);
        for (x = p->w * 3; x < stride; x++) fprintf(r->f, "00");
        fprintf(r->f, "\n");
    }
    fprintf(r->f, "}\n");
    return ferror(r->f);
}

static int write_rtf(char **files, int n, const char *out)
{
    Rtf r = { 0 };
    int rc;
    r.f = fopen(out, "wb");
    if (!r.f) return 1;
    fprintf(r.f, "{\\rtf1\\ansi\\deff0\n");
    rc = for_each_page(files, n, rtf_page, &r);
    fprintf(r.f, "}\n");
    if (fclose(r.f) != 0 || r.pages == 0) rc = 1;
    if (rc) remove(out);
    return rc;
}

int Tiff2Pdf(const char *licensePath, char **fileList, int fileListSize, const char *outputFile, int pdfQuality, int lang, int doOCR)
{
    if (doOCR) return 2;
    if (!fileList || fileListSize <= 0 || !outputFile) return 1;
    return write_pdf(fileList, fileListSize, outputFile);
}

int Tiffs2Pdfs(const char *licensePath, char **fileList, char **outfileList, int fileListSize, int pdfQuality, int lang, int doOCR)
{
    int i;
    if (doOCR) return 2;
    if (!fileList || !outfileList || fileListSize <= 0) return 1;
    for (i = 0; i < fileListSize; i++)
        if (!outfileList[i] || write_pdf(&fileList[i], 1, outfileList[i])) return 1;
    return 0;
}

int Tiff2Rtf(const char *licensePath, char **fileList, int fileListSize, const char *outputFile, int pdfQuality, int lang, int doOCR)
{
    if (doOCR) return 2;
    if (!fileList || fileListSize <= 0 || !outputFile) return 1;
    return write_rtf(fileList, fileListSize, outputFile);
}
