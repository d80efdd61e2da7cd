/*
 * Stand-in for the Windows shell namespace (shell32.dll and shlwapi.dll StrRetToBufW, AssocQueryString), as
 * ShellLib (030) and Inkjet.Utilities (054 IconReader, PathOperator) call it. Mono loads it
 * through the <dllmap> entries in AiO.dll.config. It answers the shell calls from the file system:
 *
 *   Desktop (empty id list)
 *     ::{20D04FE0-3AEA-1069-A2D8-08002B30309D}  Computer, whose one child is "/" (the file system)
 *     ::{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}  Network (empty)
 *     ::{645FF040-5081-101B-9F08-00AA002F954E}  Recycle Bin (empty)
 *     ::{26EE0668-A00A-44D7-9371-BEB064C98683}  Control Panel (empty)
 *     the entries of $HOME/Desktop
 *
 * An item id holds one name (UTF-8, NUL-terminated). IShellFolder, IEnumIDList and IExtractImage
 * are COM objects with their vtables in the Windows order; thumbnails and icons are libgdiplus
 * bitmaps, which is what Mono's System.Drawing takes for an HBITMAP or HICON (gdi32 DeleteObject
 * and user32 DestroyIcon, in their own stand-ins, free them).
 */
#include <dirent.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK 0
#define S_FALSE 1
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_FILE_NOT_FOUND ((HRESULT)0x80070002)

#define SFGAO_CANRENAME 0x10u
#define SFGAO_STORAGE 0x8u
#define SFGAO_LINK 0x10000u
#define SFGAO_HIDDEN 0x80000u
#define SFGAO_STREAM 0x400000u
#define SFGAO_BROWSABLE 0x8000000u
#define SFGAO_FOLDER 0x20000000u
#define SFGAO_FILESYSTEM 0x40000000u
#define SFGAO_HASSUBFOLDER 0x80000000u

#define SHCONTF_FOLDERS 0x20u
#define SHCONTF_NONFOLDERS 0x40u
#define SHCONTF_INCLUDEHIDDEN 0x80u

#define SHGDN_INFOLDER 0x1u
#define SHGDN_FORPARSING 0x8000u

#define SHGFI_ICON 0x100u
#define SHGFI_DISPLAYNAME 0x200u
#define SHGFI_TYPENAME 0x400u
#define SHGFI_ATTRIBUTES 0x800u
#define SHGFI_SMALLICON 0x1u
#define SHGFI_OPENICON 0x2u
#define SHGFI_PIDL 0x8u
#define SHGFI_USEFILEATTRIBUTES 0x10u

#define CSIDL_DESKTOP 0x00
#define CSIDL_CONTROLS 0x03
#define CSIDL_PERSONAL 0x05
#define CSIDL_BITBUCKET 0x0a
#define CSIDL_MYVIDEO 0x0e
#define CSIDL_DRIVES 0x11
#define CSIDL_NETWORK 0x12

static const char *COMPUTER = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";
static const struct { const char *id; const char *name; } VIRTUALS[] = {
    { "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}", "Computer" },
    { "::{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}", "Network" },
    { "::{645FF040-5081-101B-9F08-00AA002F954E}", "Recycle Bin" },
    { "::{26EE0668-A00A-44D7-9371-BEB064C98683}", "Control Panel" },
};
#define NVIRTUALS 4

static const GUID IID_IUnknown = { 0x00000000, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IShellFolder = { 0x000214E6, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IEnumIDList = { 0x000214F2, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IExtractImage = { 0xBB2E617C, 0x0920, 0x11d1, { 0x9A, 0x0B, 0x00, 0xC0, 0x4F, 0xC2, 0xD6, 0xC1 } };

/* ---------------------------------------------------------------- strings */

static size_t wlen(const WCHAR *s) { size_t n = 0; while (s && s[n]) n++; return n; }

static char *utf16_to_utf8(const WCHAR *s)
{
    size_t n = wlen(s), o = 0;
    char *out = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) { c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00); }
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out = realloc(out, n * 3 + 2 + o); out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
    return out;
}

/* Writes at most cap-1 UTF-16 units and a terminator; returns the units written. */
static size_t utf8_to_utf16(const char *s, WCHAR *out, size_t cap)
{
    size_t o = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && o + 1 < cap) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0) { c = ((c & 0xF) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        if (c >= 0x10000) {
            if (o + 2 >= cap) break;
            c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF);
        } else out[o++] = (WCHAR)c;
    }
    out[o] = 0;
    return o;
}

static WCHAR *co_wstr(const char *s)
{
    size_t cap = strlen(s) * 2 + 1;
    WCHAR *w = malloc(cap * sizeof(WCHAR));
    utf8_to_utf16(s, w, cap);
    return w;
}

/* ---------------------------------------------------------------- id lists */

typedef uint8_t ITEMIDLIST;

static size_t pidl_size(const ITEMIDLIST *p)
{
    size_t n = 0;
    if (!p) return 0;
    for (;;) { uint16_t cb; memcpy(&cb, p + n, 2); if (!cb) return n + 2; n += cb; }
}

static int pidl_count(const ITEMIDLIST *p)
{
    int k = 0; size_t n = 0;
    if (!p) return 0;
    for (;;) { uint16_t cb; memcpy(&cb, p + n, 2); if (!cb) return k; n += cb; k++; }
}

static const char *pidl_name(const ITEMIDLIST *p, int index)
{
    size_t n = 0;
    for (int k = 0;; k++) {
        uint16_t cb; memcpy(&cb, p + n, 2);
        if (!cb) return NULL;
        if (k == index) return (const char *)p + n + 2;
        n += cb;
    }
}

static ITEMIDLIST *pidl_empty(void) { ITEMIDLIST *p = calloc(1, 2); return p; }

static ITEMIDLIST *pidl_append(ITEMIDLIST *p, const char *name)
{
    size_t old = pidl_size(p) - 2, len = strlen(name) + 1;
    uint16_t cb = (uint16_t)(len + 2);
    p = realloc(p, old + cb + 2);
    memcpy(p + old, &cb, 2);
    memcpy(p + old + 2, name, len);
    memset(p + old + cb, 0, 2);
    return p;
}

static ITEMIDLIST *pidl_concat(const ITEMIDLIST *a, const ITEMIDLIST *b)
{
    static const ITEMIDLIST empty[2] = { 0, 0 };
    if (!b) b = empty;
    size_t sa = pidl_size(a) - 2, sb = pidl_size(b);
    ITEMIDLIST *p = malloc(sa + sb);
    memcpy(p, a, sa);
    memcpy(p + sa, b, sb);
    return p;
}

static ITEMIDLIST *pidl_clone(const ITEMIDLIST *p)
{
    size_t n = pidl_size(p);
    ITEMIDLIST *c = malloc(n ? n : 2);
    if (n) memcpy(c, p, n); else memset(c, 0, 2);
    return c;
}

static const ITEMIDLIST *pidl_last(const ITEMIDLIST *p)
{
    size_t n = 0, last = 0;
    for (;;) { uint16_t cb; memcpy(&cb, p + n, 2); if (!cb) return p + last; last = n; n += cb; }
}

/* ---------------------------------------------------------------- items */

enum kind { K_NONE, K_DESKTOP, K_VIRTUAL, K_PATH };

typedef struct { enum kind kind; char path[4096]; const char *vid; } item_t;

static void desktop_dir(char *out, size_t cap)
{
    const char *home = getenv("HOME");
    snprintf(out, cap, "%s/Desktop", home ? home : "");
}

/* Resolves an absolute id list. */
static item_t resolve(const ITEMIDLIST *p)
{
    item_t it; memset(&it, 0, sizeof it);
    int n = pidl_count(p);
    if (n == 0) { it.kind = K_DESKTOP; desktop_dir(it.path, sizeof it.path); return it; }
    const char *first = pidl_name(p, 0);
    if (strncmp(first, "::", 2) == 0) {
        for (int i = 0; i < NVIRTUALS; i++) if (strcmp(first, VIRTUALS[i].id) == 0) it.vid = VIRTUALS[i].id;
        if (!it.vid) return it;
        if (n == 1) { it.kind = K_VIRTUAL; return it; }
        if (strcmp(first, COMPUTER) != 0 || strcmp(pidl_name(p, 1), "/") != 0) { it.vid = NULL; return it; }
        it.kind = K_PATH; strcpy(it.path, "/");
        for (int i = 2; i < n; i++) {
            size_t l = strlen(it.path);
            snprintf(it.path + l, sizeof it.path - l, "%s%s", (l > 1) ? "/" : "", pidl_name(p, i));
        }
        return it;
    }
    it.kind = K_PATH; desktop_dir(it.path, sizeof it.path);
    for (int i = 0; i < n; i++) {
        size_t l = strlen(it.path);
        snprintf(it.path + l, sizeof it.path - l, "/%s", pidl_name(p, i));
    }
    return it;
}

static int is_dir(const char *path) { struct stat st; return stat(path, &st) == 0 && S_ISDIR(st.st_mode); }

static int ends_with_ci(const char *s, const char *suffix)
{
    size_t a = strlen(s), b = strlen(suffix);
    return a >= b && strcasecmp(s + a - b, suffix) == 0;
}

/* A .zip file shows as a (compressed) folder, as on Windows. */
static int is_zip(const char *path) { struct stat st; return stat(path, &st) == 0 && S_ISREG(st.st_mode) && ends_with_ci(path, ".zip"); }

static int has_subfolder(const char *path)
{
    DIR *d = opendir(path);
    struct dirent *e;
    char buf[4096];
    int found = 0;
    if (!d) return 0;
    while (!found && (e = readdir(d))) {
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
        snprintf(buf, sizeof buf, "%s/%s", strcmp(path, "/") ? path : "", e->d_name);
        found = is_dir(buf);
    }
    closedir(d);
    return found;
}

static uint32_t attributes(const item_t *it)
{
    if (it->kind == K_DESKTOP) return SFGAO_FOLDER | SFGAO_BROWSABLE | SFGAO_FILESYSTEM | SFGAO_HASSUBFOLDER | SFGAO_STORAGE;
    if (it->kind == K_VIRTUAL) {
        if (strcmp(it->vid, COMPUTER) == 0) return SFGAO_FOLDER | SFGAO_BROWSABLE | SFGAO_HASSUBFOLDER;
        if (strcmp(it->vid, VIRTUALS[1].id) == 0) return SFGAO_FOLDER | SFGAO_HASSUBFOLDER;
        return SFGAO_FOLDER | SFGAO_BROWSABLE;
    }
    struct stat st;
    if (stat(it->path, &st) != 0) return 0;
    const char *base = strrchr(it->path, '/');
    base = base ? base + 1 : it->path;
    uint32_t a = SFGAO_FILESYSTEM | SFGAO_CANRENAME;
    if (base[0] == '.') a |= SFGAO_HIDDEN;
    if (S_ISDIR(st.st_mode)) {
        a |= SFGAO_FOLDER | SFGAO_BROWSABLE | SFGAO_STORAGE;
        if (has_subfolder(it->path)) a |= SFGAO_HASSUBFOLDER;
    } else {
        a |= SFGAO_STREAM;
        if (is_zip(it->path)) a |= SFGAO_FOLDER;
        if (ends_with_ci(base, ".lnk")) a |= SFGAO_LINK;
    }
    return a;
}

static int is_folder(const item_t *it) { return it->kind == K_DESKTOP || it->kind == K_VIRTUAL || (it->kind == K_PATH && is_dir(it->path)); }

static const char *virtual_name(const char *vid)
{
    for (int i = 0; i < NVIRTUALS; i++) if (strcmp(vid, VIRTUALS[i].id) == 0) return VIRTUALS[i].name;
    return vid;
}

/* The display name in the given SHGDN form (UTF-8, in buf). */
static void display_name(const item_t *it, uint32_t flags, char *buf, size_t cap)
{
    int parsing = (flags & SHGDN_FORPARSING) != 0, infolder = (flags & SHGDN_INFOLDER) != 0;
    if (it->kind == K_VIRTUAL) { snprintf(buf, cap, "%s", parsing ? it->vid : virtual_name(it->vid)); return; }
    if (it->kind == K_DESKTOP && !parsing) { snprintf(buf, cap, "Desktop"); return; }
    if (parsing && !infolder) { snprintf(buf, cap, "%s", it->path); return; }
    const char *base = strrchr(it->path, '/');
    snprintf(buf, cap, "%s", (base && base[1]) ? base + 1 : it->path);
}

static void type_name(const item_t *it, char *buf, size_t cap)
{
    if (it->kind == K_VIRTUAL || it->kind == K_DESKTOP) { snprintf(buf, cap, "System Folder"); return; }
    if (is_dir(it->path)) { snprintf(buf, cap, "File folder"); return; }
    const char *base = strrchr(it->path, '/');
    const char *dot = strrchr(base ? base : it->path, '.');
    if (!dot || !dot[1]) { snprintf(buf, cap, "File"); return; }
    char ext[64]; size_t i = 0;
    for (const char *c = dot + 1; *c && i < sizeof ext - 1; c++) ext[i++] = (*c >= 'a' && *c <= 'z') ? *c - 32 : *c;
    ext[i] = 0;
    snprintf(buf, cap, "%s File", ext);
}

/* Absolute id list for a parsing name: "::{guid}" or a path ("\" taken as "/"). */
static ITEMIDLIST *parse_path(const char *name)
{
    ITEMIDLIST *p = pidl_empty();
    if (strncmp(name, "::", 2) == 0) {
        for (int i = 0; i < NVIRTUALS; i++) if (strcasecmp(name, VIRTUALS[i].id) == 0) return pidl_append(p, VIRTUALS[i].id);
        free(p); return NULL;
    }
    if (name[0] != '/' && name[0] != '\\') { free(p); return NULL; }
    p = pidl_append(pidl_append(p, COMPUTER), "/");
    char *copy = strdup(name);
    for (char *c = copy; *c; c++) if (*c == '\\') *c = '/';
    for (char *seg = strtok(copy, "/"); seg; seg = strtok(NULL, "/")) {
        if (!strcmp(seg, ".")) continue;
        if (!strcmp(seg, "..")) { if (pidl_count(p) > 2) *(uint16_t *)pidl_last(p) = 0; continue; }
        p = pidl_append(p, seg);
    }
    free(copy);
    return p;
}

/* ---------------------------------------------------------------- COM objects */

typedef struct obj obj_t;
typedef struct { void *fn[16]; } vtbl_t;
struct obj {
    const vtbl_t *vt;
    int ref;
    const GUID *iid;
    ITEMIDLIST *pidl;      /* folder: its absolute id list */
    ITEMIDLIST **ids;      /* enumerator: the child ids */
    int count, pos;
    char path[4096];       /* extractor: the file */
    int cx, cy;
};

static HRESULT qi(obj_t *o, const GUID *riid, void **ppv)
{
    if (!memcmp(riid, &IID_IUnknown, sizeof(GUID)) || !memcmp(riid, o->iid, sizeof(GUID))) { o->ref++; *ppv = o; return S_OK; }
    *ppv = NULL;
    return E_NOINTERFACE;
}
static uint32_t addref(obj_t *o) { return ++o->ref; }
static uint32_t release(obj_t *o)
{
    int r = --o->ref;
    if (r == 0) {
        free(o->pidl);
        for (int i = 0; i < o->count; i++) free(o->ids[i]);
        free(o->ids);
        free(o);
    }
    return r;
}

static obj_t *new_obj(const vtbl_t *vt, const GUID *iid)
{
    obj_t *o = calloc(1, sizeof *o);
    o->vt = vt; o->ref = 1; o->iid = iid;
    return o;
}

static obj_t *new_folder(const ITEMIDLIST *abs);

/* IEnumIDList */
static HRESULT en_next(obj_t *o, uint32_t celt, ITEMIDLIST **rgelt, uint32_t *fetched)
{
    uint32_t k = 0;
    while (k < celt && o->pos < o->count) rgelt[k++] = pidl_clone(o->ids[o->pos++]);
    if (fetched) *fetched = k;
    return k == celt ? S_OK : S_FALSE;
}
static HRESULT en_skip(obj_t *o, uint32_t celt) { o->pos += celt; if (o->pos > o->count) { o->pos = o->count; return S_FALSE; } return S_OK; }
static HRESULT en_reset(obj_t *o) { o->pos = 0; return S_OK; }
static HRESULT en_clone(obj_t *o, obj_t **out);
static const vtbl_t ENUM_VT = { { qi, addref, release, en_next, en_skip, en_reset, en_clone } };
static HRESULT en_clone(obj_t *o, obj_t **out)
{
    obj_t *c = new_obj(&ENUM_VT, &IID_IEnumIDList);
    c->ids = malloc(sizeof(ITEMIDLIST *) * (o->count ? o->count : 1));
    for (int i = 0; i < o->count; i++) c->ids[i] = pidl_clone(o->ids[i]);
    c->count = o->count; c->pos = o->pos;
    *out = c;
    return S_OK;
}
static void en_add(obj_t *e, const char *name)
{
    e->ids = realloc(e->ids, sizeof(ITEMIDLIST *) * (e->count + 1));
    e->ids[e->count++] = pidl_append(pidl_empty(), name);
}

/* IExtractImage: GetLocation keeps the size asked for, Extract draws the file's image into it. */
typedef int (*gdip_fn)();
static void *gdip(const char *name)
{
    static void *lib;
    if (!lib) lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
    if (!lib) {
        lib = dlopen("libgdiplus.so", RTLD_NOW | RTLD_GLOBAL);
        if (!lib) return NULL;
    }
    static int started;
    if (!started) {
        /* GdiplusStartup(&token, {version 1}, NULL); System.Drawing may not have run it yet. */
        struct { uint32_t version; void *callback; int suppressThread, suppressCodecs; } input = { 1, NULL, 0, 0 };
        uintptr_t token;
        int (*startup)(uintptr_t *, void *, void *) = (int (*)(uintptr_t *, void *, void *))dlsym(lib, "GdiplusStartup");
        started = 1;
        if (startup) startup(&token, &input, NULL);
    }
    return dlsym(lib, name);
}
#define PixelFormat32bppARGB 0x26200A

static HRESULT ex_getlocation(obj_t *o, WCHAR *buf, uint32_t cch, uint32_t *prio, int32_t *size, uint32_t depth, uint32_t *flags)
{
    if (buf && cch) utf8_to_utf16(o->path, buf, cch);
    o->cx = size[0]; o->cy = size[1];
    return S_OK;
}

static HRESULT ex_extract(obj_t *o, void **hbmp)
{
    void *src = NULL, *dst = NULL, *g = NULL;
    uint32_t w = 0, h = 0;
    WCHAR wpath[4096];
    *hbmp = NULL;
    utf8_to_utf16(o->path, wpath, 4096);
    if (!gdip("GdipCreateBitmapFromFile") || ((int (*)(const WCHAR *, void **))gdip("GdipCreateBitmapFromFile"))(wpath, &src) != 0)
        return E_FAIL;
    ((int (*)(void *, uint32_t *))gdip("GdipGetImageWidth"))(src, &w);
    ((int (*)(void *, uint32_t *))gdip("GdipGetImageHeight"))(src, &h);
    int cx = o->cx > 0 ? o->cx : 96, cy = o->cy > 0 ? o->cy : 96;
    double scale = (double)cx / w < (double)cy / h ? (double)cx / w : (double)cy / h;
    if (scale > 1) scale = 1;
    int tw = (int)(w * scale), th = (int)(h * scale);
    if (tw < 1) tw = 1;
    if (th < 1) th = 1;
    ((int (*)(int, int, int, int, void *, void **))gdip("GdipCreateBitmapFromScan0"))(tw, th, 0, PixelFormat32bppARGB, NULL, &dst);
    ((int (*)(void *, void **))gdip("GdipGetImageGraphicsContext"))(dst, &g);
    ((int (*)(void *, void *, int, int, int, int))gdip("GdipDrawImageRectI"))(g, src, 0, 0, tw, th);
    ((int (*)(void *))gdip("GdipDeleteGraphics"))(g);
    ((int (*)(void *))gdip("GdipDisposeImage"))(src);
    *hbmp = dst;
    return S_OK;
}
static const vtbl_t EXTRACT_VT = { { qi, addref, release, ex_getlocation, ex_extract } };

/* IShellFolder */
static HRESULT sf_parse(obj_t *o, void *hwnd, void *pbc, const WCHAR *name, uint32_t *eaten, ITEMIDLIST **ppidl, uint32_t *attrs)
{
    char *u = utf16_to_utf8(name);
    ITEMIDLIST *abs = NULL;
    *ppidl = NULL;
    if (pidl_count(o->pidl) == 0) {
        abs = parse_path(u);
    } else {
        abs = pidl_clone(o->pidl);
        for (char *c = u; *c; c++) if (*c == '\\') *c = '/';
        for (char *seg = strtok(u, "/"); seg; seg = strtok(NULL, "/")) abs = pidl_append(abs, seg);
    }
    if (eaten) *eaten = (uint32_t)wlen(name);
    free(u);
    if (!abs) return E_INVALIDARG;
    item_t it = resolve(abs);
    if (it.kind == K_NONE || (it.kind == K_PATH && access(it.path, F_OK) != 0)) { free(abs); return E_FILE_NOT_FOUND; }
    if (attrs && *attrs) *attrs &= attributes(&it);
    if (pidl_count(o->pidl) == 0) { *ppidl = abs; return S_OK; }
    /* relative to this folder: drop this folder's own ids */
    size_t skip = pidl_size(o->pidl) - 2, total = pidl_size(abs);
    *ppidl = malloc(total - skip);
    memcpy(*ppidl, abs + skip, total - skip);
    free(abs);
    return S_OK;
}

static int cmp_name(const void *a, const void *b) { return strcmp(*(const char *const *)a, *(const char *const *)b); }

static HRESULT sf_enum(obj_t *o, void *hwnd, uint32_t flags, obj_t **out)
{
    item_t self = resolve(o->pidl);
    obj_t *e = new_obj(&ENUM_VT, &IID_IEnumIDList);
    *out = e;
    if (self.kind == K_VIRTUAL) {
        if (strcmp(self.vid, COMPUTER) == 0 && (flags & SHCONTF_FOLDERS)) en_add(e, "/");
        return S_OK;
    }
    if (self.kind == K_DESKTOP && (flags & SHCONTF_FOLDERS)) for (int i = 0; i < NVIRTUALS; i++) en_add(e, VIRTUALS[i].id);
    DIR *d = opendir(self.path);
    if (!d) return self.kind == K_DESKTOP ? S_OK : E_FAIL;
    char **names = NULL; int n = 0;
    struct dirent *de;
    while ((de = readdir(d))) {
        if (!strcmp(de->d_name, ".") || !strcmp(de->d_name, "..")) continue;
        if (de->d_name[0] == '.' && !(flags & SHCONTF_INCLUDEHIDDEN)) continue;
        char full[4096];
        snprintf(full, sizeof full, "%s/%s", strcmp(self.path, "/") ? self.path : "", de->d_name);
        int folder = is_dir(full) || is_zip(full);
        if ((folder && (flags & SHCONTF_FOLDERS)) || (!is_dir(full) && (flags & SHCONTF_NONFOLDERS))) {
            names = realloc(names, sizeof(char *) * (n + 1));
            names[n++] = strdup(de->d_name);
        }
    }
    closedir(d);
    qsort(names, n, sizeof(char *), cmp_name);
    for (int i = 0; i < n; i++) { en_add(e, names[i]); free(names[i]); }
    free(names);
    return S_OK;
}

static HRESULT sf_bind(obj_t *o, const ITEMIDLIST *pidl, void *pbc, const GUID *riid, void **ppv)
{
    *ppv = NULL;
    ITEMIDLIST *abs = pidl_concat(o->pidl, pidl);
    item_t it = resolve(abs);
    if (!is_folder(&it)) { free(abs); return E_NOINTERFACE; }
    obj_t *f = new_folder(abs);
    free(abs);
    HRESULT hr = qi(f, riid, ppv);
    release(f);
    return hr;
}

static HRESULT sf_notimpl() { return E_NOTIMPL; }

static HRESULT sf_compare(obj_t *o, uint32_t lparam, const ITEMIDLIST *p1, const ITEMIDLIST *p2)
{
    size_t s1 = pidl_size(p1), s2 = pidl_size(p2);
    int c;
    if (!p1 || !p2) return E_INVALIDARG;
    c = (s1 == s2) ? memcmp(p1, p2, s1) : (s1 < s2 ? -1 : 1);
    return (HRESULT)(uint16_t)(c < 0 ? -1 : c > 0 ? 1 : 0);
}

static HRESULT sf_attrs(obj_t *o, uint32_t cidl, const ITEMIDLIST **apidl, uint32_t *inout)
{
    uint32_t all = 0xFFFFFFFFu;
    for (uint32_t i = 0; i < cidl; i++) {
        ITEMIDLIST *abs = pidl_concat(o->pidl, apidl[i]);
        item_t it = resolve(abs);
        all &= attributes(&it);
        free(abs);
    }
    *inout &= all;
    return S_OK;
}

static HRESULT sf_uiobject(obj_t *o, void *hwnd, uint32_t cidl, const ITEMIDLIST **apidl, const GUID *riid, void *res, void **ppv)
{
    *ppv = NULL;
    if (cidl != 1 || memcmp(riid, &IID_IExtractImage, sizeof(GUID))) return E_NOINTERFACE;
    ITEMIDLIST *abs = pidl_concat(o->pidl, apidl[0]);
    item_t it = resolve(abs);
    free(abs);
    if (it.kind != K_PATH || is_dir(it.path)) return E_NOINTERFACE;
    obj_t *x = new_obj(&EXTRACT_VT, &IID_IExtractImage);
    strcpy(x->path, it.path);
    *ppv = x;
    return S_OK;
}

/* STRRET: uType (0 = WSTR) then the string pointer, pointer-aligned. */
typedef struct { uint32_t uType; union { WCHAR *pOleStr; uint32_t uOffset; char cStr[260]; }; } STRRET;

static HRESULT sf_displayname(obj_t *o, const ITEMIDLIST *pidl, uint32_t flags, STRRET *out)
{
    ITEMIDLIST *abs = pidl_concat(o->pidl, pidl);
    item_t it = resolve(abs);
    free(abs);
    if (it.kind == K_NONE) return E_INVALIDARG;
    char buf[4096];
    display_name(&it, flags, buf, sizeof buf);
    out->uType = 0;
    out->pOleStr = co_wstr(buf);
    return S_OK;
}

static const vtbl_t FOLDER_VT = { { qi, addref, release, sf_parse, sf_enum, sf_bind, sf_notimpl, sf_compare, sf_notimpl,
                                    sf_attrs, sf_uiobject, sf_displayname, sf_notimpl } };

static obj_t *new_folder(const ITEMIDLIST *abs)
{
    obj_t *f = new_obj(&FOLDER_VT, &IID_IShellFolder);
    f->pidl = pidl_clone(abs);
    return f;
}

/* ---------------------------------------------------------------- shell32 / shlwapi */

HRESULT SHGetDesktopFolder(obj_t **ppshf)
{
    ITEMIDLIST *root = pidl_empty();
    *ppshf = new_folder(root);
    free(root);
    return S_OK;
}

HRESULT SHBindToParent(const ITEMIDLIST *pidl, const GUID *riid, void **ppv, const ITEMIDLIST **ppidlLast)
{
    *ppv = NULL;
    if (!pidl || pidl_count(pidl) == 0) return E_INVALIDARG;
    const ITEMIDLIST *last = pidl_last(pidl);
    size_t n = last - pidl;
    ITEMIDLIST *parent = malloc(n + 2);
    memcpy(parent, pidl, n);
    memset(parent + n, 0, 2);
    obj_t *f = new_folder(parent);
    free(parent);
    HRESULT hr = qi(f, riid, ppv);
    release(f);
    if (ppidlLast) *ppidlLast = last;
    return hr;
}

HRESULT SHGetRealIDL(obj_t *folder, const ITEMIDLIST *simple, ITEMIDLIST **real)
{
    *real = pidl_concat(folder->pidl, simple);
    return S_OK;
}

HRESULT SHGetSpecialFolderLocation(void *hwnd, int csidl, ITEMIDLIST **ppidl)
{
    const char *home = getenv("HOME");
    char path[4096];
    *ppidl = NULL;
    switch (csidl) {
    case CSIDL_DESKTOP: *ppidl = pidl_empty(); return S_OK;
    case CSIDL_DRIVES: *ppidl = pidl_append(pidl_empty(), VIRTUALS[0].id); return S_OK;
    case CSIDL_NETWORK: *ppidl = pidl_append(pidl_empty(), VIRTUALS[1].id); return S_OK;
    case CSIDL_BITBUCKET: *ppidl = pidl_append(pidl_empty(), VIRTUALS[2].id); return S_OK;
    case CSIDL_CONTROLS: *ppidl = pidl_append(pidl_empty(), VIRTUALS[3].id); return S_OK;
    case CSIDL_PERSONAL: snprintf(path, sizeof path, "%s", home ? home : "/"); break;
    case CSIDL_MYVIDEO:
        snprintf(path, sizeof path, "%s/Videos", home ? home : "");
        if (!is_dir(path)) snprintf(path, sizeof path, "%s", home ? home : "/");
        break;
    default: return E_INVALIDARG;
    }
    *ppidl = parse_path(path);
    return *ppidl ? S_OK : E_FAIL;
}

typedef struct { void *hIcon; int32_t iIcon; uint32_t dwAttributes; WCHAR szDisplayName[260]; WCHAR szTypeName[80]; } SHFILEINFOW;

/* A plain 16x16 or 32x32 icon: a folder (yellow) or a page (white). */
static void *make_icon(int folder, int small)
{
    int s = small ? 16 : 32;
    void *bmp = NULL, *g = NULL, *brush = NULL;
    if (!gdip("GdipCreateBitmapFromScan0")) return NULL;
    ((int (*)(int, int, int, int, void *, void **))gdip("GdipCreateBitmapFromScan0"))(s, s, 0, PixelFormat32bppARGB, NULL, &bmp);
    ((int (*)(void *, void **))gdip("GdipGetImageGraphicsContext"))(bmp, &g);
    ((int (*)(uint32_t, void **))gdip("GdipCreateSolidFill"))(0xFF606060u, &brush);
    ((int (*)(void *, void *, int, int, int, int))gdip("GdipFillRectangleI"))(g, brush, s / 8, s / 4, s * 3 / 4, s * 5 / 8);
    ((int (*)(void *))gdip("GdipDeleteBrush"))(brush);
    ((int (*)(uint32_t, void **))gdip("GdipCreateSolidFill"))(folder ? 0xFFF0C040u : 0xFFFFFFFFu, &brush);
    ((int (*)(void *, void *, int, int, int, int))gdip("GdipFillRectangleI"))(g, brush, s / 8 + 1, s / 4 + 1, s * 3 / 4 - 2, s * 5 / 8 - 2);
    ((int (*)(void *))gdip("GdipDeleteBrush"))(brush);
    ((int (*)(void *))gdip("GdipDeleteGraphics"))(g);
    return bmp;
}

uintptr_t SHGetFileInfoW(const void *pszPath, uint32_t attrs, SHFILEINFOW *psfi, uint32_t cb, uint32_t flags)
{
    item_t it; memset(&it, 0, sizeof it);
    char buf[4096];
    if (flags & SHGFI_PIDL) {
        it = resolve((const ITEMIDLIST *)pszPath);
    } else if (pszPath) {
        char *u = utf16_to_utf8((const WCHAR *)pszPath);
        it.kind = K_PATH; snprintf(it.path, sizeof it.path, "%s", u);
        free(u);
    } else {
        it.kind = K_PATH; it.path[0] = 0;
    }
    if (it.kind == K_NONE || (!(flags & SHGFI_USEFILEATTRIBUTES) && it.kind == K_PATH && access(it.path, F_OK) != 0)) return 0;
    memset(psfi, 0, sizeof *psfi);
    int folder = (flags & SHGFI_USEFILEATTRIBUTES) ? (attrs & 0x10) != 0 : is_folder(&it);
    if (flags & SHGFI_DISPLAYNAME) { display_name(&it, 0, buf, sizeof buf); utf8_to_utf16(buf, psfi->szDisplayName, 260); }
    if (flags & SHGFI_TYPENAME) {
        if (folder && it.kind == K_PATH) snprintf(buf, sizeof buf, "File folder"); else type_name(&it, buf, sizeof buf);
        utf8_to_utf16(buf, psfi->szTypeName, 80);
    }
    if (flags & SHGFI_ATTRIBUTES) psfi->dwAttributes = attributes(&it);
    if (flags & SHGFI_ICON) {
        psfi->hIcon = make_icon(folder, flags & SHGFI_SMALLICON);
        if (!psfi->hIcon) return 0;
    }
    return 1;
}

HRESULT StrRetToBufW(STRRET *pstr, const ITEMIDLIST *pidl, WCHAR *buf, uint32_t cch)
{
    if (!buf || !cch) return E_INVALIDARG;
    buf[0] = 0;
    switch (pstr->uType) {
    case 0: {
        WCHAR *s = pstr->pOleStr;
        size_t n = wlen(s);
        if (n >= cch) n = cch - 1;
        memcpy(buf, s, n * sizeof(WCHAR)); buf[n] = 0;
        free(s); pstr->pOleStr = NULL;
        return S_OK;
    }
    case 1: utf8_to_utf16((const char *)pidl + pstr->uOffset, buf, cch); return S_OK;
    case 2: utf8_to_utf16(pstr->cStr, buf, cch); return S_OK;
    }
    return E_FAIL;
}

ITEMIDLIST *ILClone(const ITEMIDLIST *pidl) { return pidl ? pidl_clone(pidl) : NULL; }

int ILRemoveLastID(ITEMIDLIST *pidl)
{
    if (!pidl || pidl_count(pidl) == 0) return 0;
    memset((ITEMIDLIST *)pidl_last(pidl), 0, 2);
    return 1;
}

/* shlwapi AssocQueryString, as 041 GetApplications asks it (ASSOCSTR_FRIENDLYAPPNAME of a
 * program named by its path, CharSet.Auto = UTF-8 under Mono): the program's file name without
 * its extension. A null pszOut asks only for the length (with the terminating NUL). */
HRESULT AssocQueryString(uint32_t flags, int32_t str, const char *assoc, const char *extra, char *out, uint32_t *cch)
{
    const char *base, *dot;
    size_t n;
    (void)flags; (void)str; (void)extra;
    if (!assoc || !cch) return E_INVALIDARG;
    base = assoc;
    for (const char *p = assoc; *p; p++) if (*p == '/' || *p == '\\') base = p + 1;
    dot = strrchr(base, '.');
    n = dot && dot != base ? (size_t)(dot - base) : strlen(base);
    if (!out) { *cch = (uint32_t)(n + 1); return S_FALSE; }
    if (*cch < n + 1) { *cch = (uint32_t)(n + 1); return E_FAIL; }
    memcpy(out, base, n); out[n] = 0;
    *cch = (uint32_t)(n + 1);
    return S_OK;
}
