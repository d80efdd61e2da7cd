/*
 * Stand-in for ExifInfo.dll, the native EXIF library the code reads and writes JPEG metadata
 * with (012 ExifHelper, 025/001 SaveToFileAction, 025 ThumbnailCreater): a handle holds a JPEG
 * file's EXIF tags of the main IFD (location 0) and the EXIF sub-IFD (location 1), read from its
 * APP1 segment; tags added by the caller replace or join them; WriteInfo writes the file back
 * with a new APP1 (IFD0, sub-IFD and the thumbnail, JPEG-compressed with GDI+, as IFD1) and, when
 * AddJfifInfo was called, a JFIF APP0 with the density in dots per inch. Tags of other IFDs (GPS,
 * interoperability) are not kept.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_HANDLES 64
#define MAX_TAGS 128
#define ERR_FAIL 1
#define ERR_NOT_FOUND 2
#define ERR_BUFFER 122

typedef struct { int loc, tag, type; uint32_t count; uint8_t *data; uint32_t len; } tag_t;
typedef struct {
    int used, readonly, jfif;
    char *path;
    uint8_t *file; long filelen;
    tag_t tags[MAX_TAGS]; int ntags;
    uint16_t xdensity, ydensity;
    uint8_t *thumb; uint32_t thumblen;
} exif_t;

static exif_t handles[MAX_HANDLES];

static exif_t *get(int handle)
{
    return handle > 0 && handle <= MAX_HANDLES && handles[handle - 1].used ? &handles[handle - 1] : NULL;
}

static const int type_size[] = { 0, 1, 1, 2, 4, 8, 1, 1, 2, 4, 8, 4, 8 };

static uint32_t rd(const uint8_t *p, int n, int be)
{
    uint32_t v = 0;
    for (int i = 0; i < n; i++)
        v |= (uint32_t)p[be ? n - 1 - i : i] << (8 * i);
    return v;
}

static void set_tag(exif_t *e, int loc, int tag, int type, uint32_t count, const uint8_t *data, uint32_t len)
{
    int i;
    for (i = 0; i < e->ntags && !(e->tags[i].loc == loc && e->tags[i].tag == tag); i++)
        ;
    if (i == e->ntags) {
        if (e->ntags == MAX_TAGS)
            return;
        e->ntags++;
    } else
        free(e->tags[i].data);
    tag_t *t = &e->tags[i];
    t->loc = loc; t->tag = tag; t->type = type; t->count = count; t->len = len;
    t->data = malloc(len ? len : 1);
    memcpy(t->data, data, len);
}

/* Reads one IFD's entries (values turned little-endian); returns the sub-IFD offset or 0. */
static uint32_t read_ifd(exif_t *e, const uint8_t *tiff, uint32_t size, uint32_t off, int be, int loc)
{
    uint32_t sub = 0;
    if (off + 2 > size)
        return 0;
    int n = rd(tiff + off, 2, be);
    for (int i = 0; i < n && off + 2 + 12 * (i + 1) <= size; i++) {
        const uint8_t *en = tiff + off + 2 + 12 * i;
        int tag = rd(en, 2, be), type = rd(en + 2, 2, be);
        uint32_t count = rd(en + 4, 4, be);
        if (tag == 0x8769 && loc == 0) { sub = rd(en + 8, 4, be); continue; }
        if (tag == 0x8825 || tag == 0xA005 || type < 1 || type > 12 || count > size)
            continue;
        int unit = type_size[type] == 8 ? 4 : type_size[type];
        uint32_t len = count * type_size[type];
        const uint8_t *val = len <= 4 ? en + 8 : tiff + rd(en + 8, 4, be);
        if (len > 4 && rd(en + 8, 4, be) + (uint64_t)len > size)
            continue;
        uint8_t *copy = malloc(len ? len : 1);
        for (uint32_t j = 0; j < len; j += unit) {
            uint32_t v = rd(val + j, unit, be);
            for (int k = 0; k < unit; k++)
                copy[j + k] = (uint8_t)(v >> (8 * k));
        }
        set_tag(e, loc, tag, type, count, copy, len);
        free(copy);
    }
    return sub;
}

static void parse_exif(exif_t *e, const uint8_t *app1, uint32_t size)
{
    if (size < 14 || memcmp(app1, "Exif\0\0", 6))
        return;
    const uint8_t *tiff = app1 + 6;
    size -= 6;
    int be = tiff[0] == 'M';
    uint32_t sub = read_ifd(e, tiff, size, rd(tiff + 4, 4, be), be, 0);
    if (sub)
        read_ifd(e, tiff, size, sub, be, 1);
}

int OpenExifHandle(const char *fileName, int readOnly, int *handle)
{
    int i;
    *handle = 0;
    for (i = 0; i < MAX_HANDLES && handles[i].used; i++)
        ;
    FILE *f = fopen(fileName, "rb");
    if (i == MAX_HANDLES || !f) {
        if (f) fclose(f);
        return ERR_FAIL;
    }
    exif_t *e = &handles[i];
    memset(e, 0, sizeof *e);
    fseek(f, 0, SEEK_END);
    e->filelen = ftell(f);
    fseek(f, 0, SEEK_SET);
    e->file = malloc(e->filelen > 0 ? e->filelen : 1);
    size_t got = fread(e->file, 1, e->filelen, f);
    fclose(f);
    if ((long)got != e->filelen || e->filelen < 4 || e->file[0] != 0xFF || e->file[1] != 0xD8) {
        free(e->file);
        return ERR_FAIL;
    }
    for (long p = 2; p + 4 <= e->filelen && e->file[p] == 0xFF && e->file[p + 1] != 0xDA;) {
        uint32_t len = rd(e->file + p + 2, 2, 1);
        if (len < 2 || p + 2 + len > e->filelen)
            break;
        if (e->file[p + 1] == 0xE1)
            parse_exif(e, e->file + p + 4, len - 2);
        p += 2 + len;
    }
    e->used = 1;
    e->readonly = readOnly;
    e->path = strdup(fileName);
    *handle = i + 1;
    return 0;
}

int CloseExifHandle(int handle)
{
    exif_t *e = get(handle);
    if (!e)
        return ERR_FAIL;
    for (int i = 0; i < e->ntags; i++)
        free(e->tags[i].data);
    free(e->file); free(e->path); free(e->thumb);
    e->used = 0;
    return 0;
}

int GetExifInfoString(int handle, int location, int tag, char *info, uint32_t *len)
{
    exif_t *e = get(handle);
    if (!e)
        return ERR_FAIL;
    for (int i = 0; i < e->ntags; i++) {
        tag_t *t = &e->tags[i];
        if (t->loc != location || t->tag != tag || t->type != 2)
            continue;
        uint32_t n = strnlen((const char *)t->data, t->len);
        if (n + 1 > *len) {
            *len = n + 1;
            return ERR_BUFFER;
        }
        memcpy(info, t->data, n);
        info[n] = 0;
        *len = n + 1;
        return 0;
    }
    return ERR_NOT_FOUND;
}

int AddExifInfoString(int handle, int location, int tag, const char *info)
{
    exif_t *e = get(handle);
    if (!e || !info)
        return ERR_FAIL;
    uint32_t n = strlen(info) + 1;
    set_tag(e, location, tag, 2, n, (const uint8_t *)info, n);
    return 0;
}

int AddExifInfoInt(int handle, int location, int tag, int info)
{
    exif_t *e = get(handle);
    if (!e)
        return ERR_FAIL;
    uint8_t v[4] = { info, info >> 8, info >> 16, info >> 24 };
    set_tag(e, location, tag, 4, 1, v, 4);
    return 0;
}

int AddExifInfoRational(int handle, int location, int tag, float info)
{
    exif_t *e = get(handle);
    if (!e || info < 0)
        return ERR_FAIL;
    uint32_t den = info == (float)(uint32_t)info ? 1 : 10000;
    uint32_t num = (uint32_t)(info * den + 0.5f);
    uint8_t v[8] = { num, num >> 8, num >> 16, num >> 24, den, den >> 8, den >> 16, den >> 24 };
    set_tag(e, location, tag, 5, 1, v, 8);
    return 0;
}

int AddJfifInfo(int handle, uint16_t xDensity, uint16_t yDensity, uint16_t thumbnailWidth, uint16_t thumbnailHeight)
{
    exif_t *e = get(handle);
    if (!e)
        return ERR_FAIL;
    e->jfif = 1;
    e->xdensity = xDensity;
    e->ydensity = yDensity;
    return 0;
}

/* GDI+ (libgdiplus) for the thumbnail's JPEG. */
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } guid_t;
typedef struct { uint32_t version; void *debug; int suppressThread; int suppressCodecs; } startup_input_t;
extern int GdiplusStartup(uintptr_t *token, const startup_input_t *input, void *output);
extern int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, uint8_t *scan0, void **bitmap);
extern int GdipSaveImageToFile(void *image, const uint16_t *file, const guid_t *encoder, const void *params);
extern int GdipDisposeImage(void *image);

int AddThumbnail(int handle, uint16_t width, uint16_t height, uint8_t numChannels, uint8_t precision,
                 const uint8_t *data, uint32_t dataLen, int compress)
{
    static const guid_t jpeg = { 0x557cf401, 0x1a04, 0x11d3, { 0x9a, 0x73, 0x00, 0x00, 0xf8, 0x1e, 0xf3, 0x2e } };
    exif_t *e = get(handle);
    if (!e || (numChannels != 3 && numChannels != 1) || precision != 8 || !width || !height
        || dataLen < (uint32_t)width * height * numChannels)
        return ERR_FAIL;
    uint8_t *bgrx = malloc((size_t)width * height * 4);
    for (uint32_t i = 0; i < (uint32_t)width * height; i++) {
        const uint8_t *s = data + i * numChannels;
        bgrx[4 * i] = s[numChannels == 3 ? 2 : 0];
        bgrx[4 * i + 1] = s[numChannels == 3 ? 1 : 0];
        bgrx[4 * i + 2] = s[0];
        bgrx[4 * i + 3] = 0xff;
    }
    char tmp[] = "/tmp/exifthumbXXXXXX";
    int fd = mkstemp(tmp);
    uint16_t wtmp[sizeof tmp];
    for (size_t i = 0; i < sizeof tmp; i++)
        wtmp[i] = (uint8_t)tmp[i];
    void *bitmap = NULL;
    int status = GdipCreateBitmapFromScan0(width, height, width * 4, 0x00022009, bgrx, &bitmap);
    if (status == 18) {
        /* GdiplusNotInitialized: no System.Drawing call has started GDI+ in this process yet. */
        uintptr_t token;
        startup_input_t input = { 1, NULL, 0, 0 };
        GdiplusStartup(&token, &input, NULL);
        status = GdipCreateBitmapFromScan0(width, height, width * 4, 0x00022009, bgrx, &bitmap);
    }
    int ok = fd >= 0 && status == 0 && GdipSaveImageToFile(bitmap, wtmp, &jpeg, NULL) == 0;
    if (bitmap)
        GdipDisposeImage(bitmap);
    free(bgrx);
    FILE *f = ok ? fopen(tmp, "rb") : NULL;
    if (f) {
        fseek(f, 0, SEEK_END);
        long n = ftell(f);
        fseek(f, 0, SEEK_SET);
        free(e->thumb);
        e->thumb = malloc(n > 0 ? n : 1);
        e->thumblen = fread(e->thumb, 1, n, f) == (size_t)n ? (uint32_t)n : 0;
        fclose(f);
    }
    if (fd >= 0) {
        close(fd);
        unlink(tmp);
    }
    return f && e->thumblen ? 0 : ERR_FAIL;
}

static void put(uint8_t *b, uint32_t *p, uint32_t v, int n)
{
    for (int i = 0; i < n; i++)
        b[(*p)++] = (uint8_t)(v >> (8 * i));
}

static int cmp_tag(const void *a, const void *b)
{
    return ((const tag_t *)a)->tag - ((const tag_t *)b)->tag;
}

/* Writes one IFD at *p (entries sorted, values past 4 bytes after it); returns the offset of its
   next-IFD field. Offsets are from the TIFF header at b. */
static uint32_t write_ifd(uint8_t *b, uint32_t *p, tag_t *tags, int n)
{
    qsort(tags, n, sizeof *tags, cmp_tag);
    uint32_t start = *p, data = start + 2 + 12 * n + 4;
    put(b, p, n, 2);
    for (int i = 0; i < n; i++) {
        put(b, p, tags[i].tag, 2);
        put(b, p, tags[i].type, 2);
        put(b, p, tags[i].count, 4);
        if (tags[i].len <= 4) {
            memset(b + *p, 0, 4);
            memcpy(b + *p, tags[i].data, tags[i].len);
            *p += 4;
        } else {
            put(b, p, data, 4);
            memcpy(b + data, tags[i].data, tags[i].len);
            data += tags[i].len + (tags[i].len & 1);
        }
    }
    uint32_t next = *p;
    put(b, p, 0, 4);
    *p = data;
    return next;
}

int WriteInfo(int handle)
{
    exif_t *e = get(handle);
    if (!e || e->readonly)
        return ERR_FAIL;
    tag_t ifd0[MAX_TAGS + 1], sub[MAX_TAGS];
    int n0 = 0, n1 = 0;
    uint32_t size = 8 + 3 * 18 + 64 + e->thumblen;
    for (int i = 0; i < e->ntags; i++) {
        if (e->tags[i].loc == 0) ifd0[n0++] = e->tags[i];
        else if (e->tags[i].loc == 1) sub[n1++] = e->tags[i];
        size += 12 + e->tags[i].len + 1;
    }
    uint8_t pointer[4] = { 0 };
    tag_t exifptr = { 0, 0x8769, 4, 1, pointer, 4 };
    if (n1)
        ifd0[n0++] = exifptr;
    if (6 + size > 65533) {
        size -= e->thumblen;
        e->thumblen = 0;
    }
    if (6 + size > 65533)
        return ERR_FAIL;
    uint8_t *b = calloc(size + 16, 1), *tiff = b + 6;
    memcpy(b, "Exif\0\0II*\0\x08\0\0\0", 14);
    uint32_t p = 8;
    uint32_t next0 = write_ifd(tiff, &p, ifd0, n0);
    if (n1) {
        for (int i = 0; i < n0; i++)
            if (ifd0[i].tag == 0x8769) {
                uint32_t at = 8 + 2 + 12 * i + 8;
                put(tiff, &at, p, 4);
            }
        write_ifd(tiff, &p, sub, n1);
    }
    if (e->thumblen) {
        uint32_t at = next0;
        put(tiff, &at, p, 4);
        uint8_t c6[2] = { 6, 0 }, ofs[4], len[4];
        tag_t ifd1[3] = { { 2, 0x0103, 3, 1, c6, 2 }, { 2, 0x0201, 4, 1, ofs, 4 }, { 2, 0x0202, 4, 1, len, 4 } };
        uint32_t thumbAt = p + 2 + 12 * 3 + 4, q = 0;
        put(ofs, &q, thumbAt, 4);
        q = 0;
        put(len, &q, e->thumblen, 4);
        write_ifd(tiff, &p, ifd1, 3);
        memcpy(tiff + p, e->thumb, e->thumblen);
        p += e->thumblen;
    }
    uint32_t app1 = 6 + p;

    char *tmp = malloc(strlen(e->path) + 8);
    sprintf(tmp, "%s.exif~", e->path);
    FILE *f = fopen(tmp, "wb");
    if (!f) {
        free(b); free(tmp);
        return ERR_FAIL;
    }
    fwrite("\xFF\xD8", 1, 2, f);
    if (e->jfif) {
        uint8_t app0[18] = { 0xFF, 0xE0, 0, 16, 'J', 'F', 'I', 'F', 0, 1, 1, 1,
                             e->xdensity >> 8, e->xdensity, e->ydensity >> 8, e->ydensity, 0, 0 };
        fwrite(app0, 1, sizeof app0, f);
    }
    uint8_t head[4] = { 0xFF, 0xE1, (app1 + 2) >> 8, app1 + 2 };
    fwrite(head, 1, 4, f);
    fwrite(b, 1, app1, f);
    long pos = 2;
    while (pos + 4 <= e->filelen && e->file[pos] == 0xFF && e->file[pos + 1] != 0xDA) {
        uint32_t len = rd(e->file + pos + 2, 2, 1);
        if (len < 2 || pos + 2 + len > e->filelen)
            break;
        int old_exif = e->file[pos + 1] == 0xE1 && len >= 8 && !memcmp(e->file + pos + 4, "Exif\0\0", 6);
        int old_jfif = e->jfif && e->file[pos + 1] == 0xE0 && len >= 7 && !memcmp(e->file + pos + 4, "JFIF\0", 5);
        if (!old_exif && !old_jfif)
            fwrite(e->file + pos, 1, 2 + len, f);
        pos += 2 + len;
    }
    fwrite(e->file + pos, 1, e->filelen - pos, f);
    int ok = fclose(f) == 0 && rename(tmp, e->path) == 0;
    free(b); free(tmp);
    return ok ? 0 : ERR_FAIL;
}
