/* Stand-in for: the Plug-and-Play device tree (cfgmgr32.dll, setupapi.dll and the class-key
 * read of advapi32 RegQueryValueA) for the device-class walk and the hardware rescan that
 * Inkjet.AdminUtility "scanforhardwarechange" and the USB discovery do. The setup classes live in
 * AIO_DEVICES_DIR/devices.txt (default ~/.aio-standin/devices/devices.txt):
 *   class|<name>|<1 = a device of the class is present>|<description>
 *   rescan|<number of re-enumerations so far>
 * With no file the classes are Printer, USB and USBPRINT, all present. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define CR_SUCCESS 0
#define CR_INVALID_DATA 0x1F
#define CR_NO_SUCH_VALUE 0x25
#define MAXLINES 64

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

static char kinds[MAXLINES][16], names[MAXLINES][64], present[MAXLINES][4], descs[MAXLINES][128];
static int nlines;

static void path(char *out, size_t n) {
    const char *dir = getenv("AIO_DEVICES_DIR");
    char def[512], d[600];
    if (!dir || !*dir) {
        snprintf(def, sizeof def, "%s/.aio-standin/devices", getenv("HOME") ? getenv("HOME") : "/tmp");
        dir = def;
    }
    snprintf(d, sizeof d, "%s", dir);
    for (char *p = d + 1; *p; p++) if (*p == '/') { *p = 0; mkdir(d, 0755); *p = '/'; }
    mkdir(d, 0755);
    snprintf(out, n, "%s/devices.txt", dir);
}

static void add(const char *kind, const char *name, const char *pres, const char *desc) {
    if (nlines >= MAXLINES) return;
    snprintf(kinds[nlines], sizeof kinds[0], "%s", kind);
    snprintf(names[nlines], sizeof names[0], "%s", name);
    snprintf(present[nlines], sizeof present[0], "%s", pres);
    snprintf(descs[nlines], sizeof descs[0], "%s", desc);
    nlines++;
}

static void load(void) {
    char p[600], buf[512];
    path(p, sizeof p);
    nlines = 0;
    FILE *f = fopen(p, "r");
    if (!f) {
        add("class", "Printer", "1", "Printers");
        add("class", "USB", "1", "Universal Serial Bus controllers");
        add("class", "USBPRINT", "1", "USB printing support");
        return;
    }
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        char *field[4] = { "", "", "", "" };
        char *s = buf;
        for (int i = 0; i < 4 && s; i++) {
            field[i] = s;
            char *bar = strchr(s, '|');
            if (bar) *bar = 0;
            s = bar ? bar + 1 : NULL;
        }
        if (*field[0]) add(field[0], field[1], field[2], field[3]);
    }
    fclose(f);
}

static void save(void) {
    char p[600];
    path(p, sizeof p);
    FILE *f = fopen(p, "w");
    if (!f) return;
    for (int i = 0; i < nlines; i++) fprintf(f, "%s|%s|%s|%s\n", kinds[i], names[i], present[i], descs[i]);
    fclose(f);
}

/* The i-th class line, -1 past the end. */
static int class_line(uint32_t index) {
    uint32_t k = 0;
    for (int i = 0; i < nlines; i++)
        if (!strcmp(kinds[i], "class") && k++ == index) return i;
    return -1;
}

/* Class GUIDs are {index+1, 0xA10, 0xD0C, ...}; a handle is the line number plus one. */
static int guid_line(const GUID *g) {
    if (!g || g->d2 != 0xA10 || g->d3 != 0xD0C || g->d1 == 0) return -1;
    return class_line(g->d1 - 1);
}

uint32_t CM_Enumerate_Classes(uint32_t index, GUID *guid, uint32_t flags) {
    (void)flags;
    load();
    if (!guid) return CR_INVALID_DATA;
    if (class_line(index) < 0) return CR_NO_SUCH_VALUE;
    memset(guid, 0, sizeof *guid);
    guid->d1 = index + 1;
    guid->d2 = 0xA10;
    guid->d3 = 0xD0C;
    return CR_SUCCESS;
}

int SetupDiClassNameFromGuidA(const GUID *guid, char *name, uint32_t size, uint32_t *required) {
    load();
    int i = guid_line(guid);
    if (i < 0) return 0;
    uint32_t n = (uint32_t)strlen(names[i]) + 1;
    if (required) *required = n;
    if (!name || size < n) return 0;
    memcpy(name, names[i], n);
    return 1;
}

intptr_t SetupDiGetClassDevsA(const GUID *guid, uint32_t enumerator, void *hwnd, uint32_t flags) {
    (void)enumerator; (void)hwnd; (void)flags;
    load();
    int i = guid_line(guid);
    return i >= 0 && present[i][0] == '1' ? i + 1 : -1;
}

int SetupDiDestroyDeviceInfoList(intptr_t set) { (void)set; return 1; }

intptr_t SetupDiOpenClassRegKeyExA(const GUID *guid, uint32_t sam, int32_t flags, void *machine, uint32_t reserved) {
    (void)sam; (void)flags; (void)machine; (void)reserved;
    load();
    int i = guid_line(guid);
    return i >= 0 ? i + 1 : -1;
}

uint32_t RegQueryValueA(intptr_t key, uint32_t subkey, char *value, uint32_t *size) {
    (void)subkey;
    load();
    int i = (int)key - 1;
    if (i < 0 || i >= nlines) return 2; /* ERROR_FILE_NOT_FOUND */
    uint32_t n = (uint32_t)strlen(descs[i]) + 1;
    if (!value || *size < n) { *size = n; return 234; /* ERROR_MORE_DATA */ }
    memcpy(value, descs[i], n);
    *size = n;
    return 0;
}

uint64_t CM_Locate_DevNode(intptr_t *devinst, const char *deviceId, int flags) {
    (void)flags;
    *devinst = deviceId && *deviceId ? 2 : 1; /* 1 is the root of the tree */
    return CR_SUCCESS;
}

/* A rescan of the tree: counted in the file. */
uint64_t CM_Reenumerate_DevNode(intptr_t devinst, int flags) {
    (void)devinst; (void)flags;
    load();
    for (int i = 0; i < nlines; i++)
        if (!strcmp(kinds[i], "rescan")) {
            snprintf(names[i], sizeof names[0], "%d", atoi(names[i]) + 1);
            save();
            return CR_SUCCESS;
        }
    add("rescan", "1", "", "");
    save();
    return CR_SUCCESS;
}
