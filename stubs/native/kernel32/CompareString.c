/* Stand-in for kernel32.dll CompareStringW (Windows only), as ShellLib FilenameComparer calls it
   for single characters. Letters compare without regard to case first, then lower case sorts
   before upper case; other characters by code. Returns 1 (less), 2 (equal) or 3 (greater). */
#include <stdint.h>

typedef uint16_t WCHAR;

static int wlen(const WCHAR *s) { int n = 0; while (s && s[n]) n++; return n; }

int CompareStringW(uint32_t locale, uint32_t flags, const WCHAR *s1, int n1, const WCHAR *s2, int n2)
{
    int i;
    if (n1 < 0) n1 = wlen(s1);
    if (n2 < 0) n2 = wlen(s2);
    for (i = 0; i < n1 && i < n2; i++) {
        WCHAR a = s1[i], b = s2[i];
        WCHAR la = (a >= 'A' && a <= 'Z') ? a + 32 : a, lb = (b >= 'A' && b <= 'Z') ? b + 32 : b;
        if (la != lb) return la < lb ? 1 : 3;
    }
    if (n1 != n2) return n1 < n2 ? 1 : 3;
    for (i = 0; i < n1; i++) if (s1[i] != s2[i]) return s1[i] > s2[i] ? 1 : 3;
    return 2;
}
