/* Stand-in for: the Plug-and-Play device tree (cfgmgr32.dll, setupapi.dll and the class-key
 * read of advapi32 RegQueryValueA) for the device-class walk and the hardware rescan that
 * Inkjet.AdminUtility "scanforhardwarechange" and the USB discovery do. The setup classes live in
 * AIO_DEVICES_DIR/devices.txt (default ~/.aio-standin/devices/devices.txt):
 *   class|<name>|<1 = a device of the class is present>|<description>
 *   rescan|<number of re-enumerations so far>
 * With no file the classes are Printer, USB and USBPRINT, all present. A rescan also installs
 * the print queue of a printer plugged in by USB (see the end of this file). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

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
static void *pnp_install(void *arg);

uint64_t CM_Reenumerate_DevNode(intptr_t devinst, int flags) {
    (void)devinst; (void)flags;
    pthread_t t;
    if (!pthread_create(&t, NULL, pnp_install, NULL)) pthread_detach(t);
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

/* ---- Plug and Play's printer install after a rescan ----
 * Each USB device of AIO_DEVICES_DIR/usb.txt (one PnP id a line, USB\VID_<vid>&PID_<pid>\<serial>)
 * whose pid is a model of ProductSkuConfiguration.config (beside this library) and whose serial
 * no printer of the spooler stand-in's file carries gets its print queue, named after the model's
 * driver ("<driver> (Copy N)" for a second printer of a model), on a new USB port,
 * AIO_PNP_SECONDS (default 3) after the rescan that found it: Windows installs the driver of a
 * new device in the background. */

#include "../spooler.h"

/* The driver name of the model with this pid, "" when none. */
static void model_driver(const char *pid, char *out, size_t n) {
    Dl_info info;
    char cfg[600], want[64], *text = NULL;
    *out = 0;
    if (!dladdr((void *)model_driver, &info)) return;
    snprintf(cfg, sizeof cfg, "%s", info.dli_fname);
    char *slash = strrchr(cfg, '/');
    snprintf(slash ? slash + 1 : cfg, sizeof cfg - (slash ? slash + 1 - cfg : 0), "ProductSkuConfiguration.config");
    FILE *f = fopen(cfg, "r");
    if (!f) return;
    size_t len = 0, got;
    char buf[4096];
    while ((got = fread(buf, 1, sizeof buf, f)) > 0) {
        text = realloc(text, len + got + 1);
        memcpy(text + len, buf, got);
        len += got;
    }
    fclose(f);
    if (!text) return;
    text[len] = 0;
    snprintf(want, sizeof want, "pid=\"%s\"", pid);
    for (char *m = strstr(text, "<model"); m; m = strstr(m + 1, "<model")) {
        char *end = strchr(m, '>'), *p = m, *d;
        if (!end) break;
        for (; p < end && strncasecmp(p, want, strlen(want)); p++) ;
        if (p < end && (d = strstr(m, "driverName=\"")) && d < end) {
            d += 12;
            size_t k = strcspn(d, "\"");
            snprintf(out, n, "%.*s", (int)(k < n ? k : n - 1), d);
            break;
        }
    }
    free(text);
}

static void *pnp_install(void *arg) {
    (void)arg;
    const char *secs = getenv("AIO_PNP_SECONDS");
    sleep(secs && *secs ? (unsigned)atoi(secs) : 3);
    char usb[600], spool[600], line[512], known[8192] = "", queues[8192] = "|", add[4096] = "";
    int ports = 0;
    path(usb, sizeof usb);
    snprintf(strrchr(usb, '/') + 1, 16, "usb.txt");
    spooler_path(spool, sizeof spool);
    FILE *f = fopen(spool, "r");
    if (f) {
        while (fgets(line, sizeof line, f)) {
            line[strcspn(line, "\r\n")] = 0;
            if (!strncmp(line, "printer|", 8) && strrchr(line, '|')) {
                strncat(known, strrchr(line, '|'), sizeof known - strlen(known) - 2);
                strcat(known, "|");
                snprintf(queues + strlen(queues), sizeof queues - strlen(queues), "%.*s|", (int)strcspn(line + 8, "|"), line + 8);
            }
            if (!strncasecmp(line, "port|USB", 8)) ports++;
        }
        fclose(f);
    } else { /* the spooler stand-in's printers when it has no file yet */
        snprintf(add, sizeof add, "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001\nport|USB001|0\ndefault|Velneto AiO 5250\n");
        snprintf(known, sizeof known, "|SN0001|");
        snprintf(queues, sizeof queues, "|Velneto AiO 5250|");
        ports = 1;
    }
    if (!(f = fopen(usb, "r"))) return NULL;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *pid = strcasestr(line, "&PID_"), *sn = strrchr(line, '\\'), name[256], key[300];
        if (!pid || !sn || strcasestr(line, "&MI_")) continue;
        pid += 5;
        char pidv[64];
        snprintf(pidv, sizeof pidv, "%.*s", (int)strcspn(pid, "\\&"), pid);
        snprintf(key, sizeof key, "|%s|", sn + 1);
        model_driver(pidv, name, sizeof name);
        if (!*name || strstr(known, key)) continue;
        /* a second printer of one model gets a copy name, as Windows gives it */
        char queue[300], qkey[310];
        snprintf(queue, sizeof queue, "%s", name);
        for (int copy = 1; snprintf(qkey, sizeof qkey, "|%s|", queue), strstr(queues, qkey); copy++)
            snprintf(queue, sizeof queue, "%s (Copy %d)", name, copy);
        snprintf(queues + strlen(queues), sizeof queues - strlen(queues), "%s|", queue);
        ports++;
        snprintf(add + strlen(add), sizeof add - strlen(add), "printer|%s|%s|USB%03d|%s\nport|USB%03d|0\n", queue, name, ports, sn + 1, ports);
        strncat(known, key + 1, sizeof known - strlen(known) - 1);
    }
    fclose(f);
    if (*add && (f = fopen(spool, "a"))) {
        fputs(add, f);
        fclose(f);
    }
    return NULL;
}
