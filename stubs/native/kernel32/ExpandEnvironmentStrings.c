/* Stand-in for kernel32.dll ExpandEnvironmentStringsW (Windows only), used by
   Inkjet.Configuration.XmlConfigDocument to expand %VAR% in ProductConfig.xml values.
   Same contract: UTF-16 in and out, returns the length needed (terminator included) and fills
   dst only when it is large enough; an undefined %VAR% stays as written. Names are looked up
   as written, then without regard to case. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

extern char **environ;
typedef uint16_t WCHAR;

static const char *lookup(const char *name)
{
    const char *v = getenv(name);
    size_t n = strlen(name);
    char **e;
    if (v) return v;
    for (e = environ; e && *e; e++)
        if (strncasecmp(*e, name, n) == 0 && (*e)[n] == '=') return *e + n + 1;
    return NULL;
}

/* UTF-16 -> UTF-8 */
static char *to_utf8(const WCHAR *s)
{
    size_t len = 0, i, o = 0;
    char *out;
    while (s[len]) len++;
    out = malloc(len * 4 + 1);
    for (i = 0; i < len; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < len && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
    return out;
}

/* UTF-8 -> UTF-16, returns units written (no terminator); out may be NULL to count. */
static size_t to_utf16(const char *s, WCHAR *out)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t o = 0;
    while (*p) {
        uint32_t c;
        if (*p < 0x80) c = *p++;
        else if ((*p & 0xE0) == 0xC0) { c = (*p++ & 0x1F) << 6; c |= (*p ? *p++ & 0x3F : 0); }
        else if ((*p & 0xF0) == 0xE0) { c = (*p++ & 0x0F) << 12; if (*p) c |= (*p++ & 0x3F) << 6; if (*p) c |= (*p++ & 0x3F); }
        else { c = (*p++ & 0x07) << 18; if (*p) c |= (*p++ & 0x3F) << 12; if (*p) c |= (*p++ & 0x3F) << 6; if (*p) c |= (*p++ & 0x3F); }
        if (c >= 0x10000) {
            if (out) { out[o] = 0xD800 + ((c - 0x10000) >> 10); out[o + 1] = 0xDC00 + ((c - 0x10000) & 0x3FF); }
            o += 2;
        } else {
            if (out) out[o] = (WCHAR)c;
            o++;
        }
    }
    return o;
}

uint32_t ExpandEnvironmentStringsW(const WCHAR *src, WCHAR *dst, uint32_t size)
{
    char *in, *res, *p;
    size_t cap, len = 0, need;
    if (!src) return 0;
    in = to_utf8(src);
    cap = strlen(in) + 1;
    res = malloc(cap);
    for (p = in; *p; ) {
        char *end = (*p == '%') ? strchr(p + 1, '%') : NULL;
        const char *piece = p;
        size_t plen = 1;
        if (end && end > p + 1) {
            char saved = *end;
            const char *val;
            *end = 0;
            val = lookup(p + 1);
            *end = saved;
            if (val) { piece = val; plen = strlen(val); p = end + 1; }
            else { plen = (size_t)(end - p); p = end; }
        } else {
            p++;
        }
        if (len + plen + 1 > cap) { cap = (len + plen + 1) * 2; res = realloc(res, cap); }
        memcpy(res + len, piece, plen);
        len += plen;
    }
    res[len] = 0;
    need = to_utf16(res, NULL) + 1;
    if (dst && size >= need) {
        to_utf16(res, dst);
        dst[need - 1] = 0;
    }
    free(in);
    free(res);
    return (uint32_t)need;
}
