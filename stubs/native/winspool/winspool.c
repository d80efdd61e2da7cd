/* Stand-in for: the Windows print spooler (winspool.drv) and the Plug-and-Play driver installer
 * (newdev.dll), for the calls Inkjet.Hardware.Win32 makes. The spooler's printers and ports live
 * in one text file, AIO_SPOOLER_DIR/spooler.txt (default ~/.aio-standin/spooler/spooler.txt):
 *   printer|<name>|<driver>|<port>|<serial number>
 *   port|<name>|<port type flags, 8 = network>|<host name>|<ip address>|<port number>
 *   default|<printer name>              (the last such line names the default printer)
 *   wiadriver|<hardware id>|<inf>        (written by UpdateDriverForPlugAndPlayDevicesW)
 * With no file the spooler holds the printer of ProductSkuConfiguration.config on USB001, as
 * the default printer.
 * Strings cross as UTF-16 (CharSet.Unicode); the file is ASCII/UTF-8. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <errno.h>
#include "../spooler.h"

typedef uint16_t wchar;
#define MAXLINES 256
#define FIELDS 6
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_PRINTER_NAME 1801
#define ERROR_FILE_NOT_FOUND 2

static __thread char lines[MAXLINES][FIELDS][256]; /* each caller thread reads the file into its own table */
static __thread int nlines;

/* The file's path, its folders created (the spooler writes the file). */
static void path(char *out, size_t n) {
    spooler_path(out, n);
    char cmd[600];
    snprintf(cmd, sizeof cmd, "%s", out);
    for (char *p = cmd + 1; *p; p++) if (*p == '/') { *p = 0; mkdir(cmd, 0755); *p = '/'; }
}

static void load(void) {
    char p[600], buf[1600];
    path(p, sizeof p);
    nlines = 0;
    FILE *f = fopen(p, "r");
    if (!f) {
        const char *seed[][FIELDS] = {
            { "printer", "Velneto AiO 5250", "Velneto AiO 5250", "USB001", "SN0001", "" },
            { "port", "USB001", "0", "", "", "" },
            { "default", "Velneto AiO 5250", "", "", "", "" },
        };
        for (int i = 0; i < 3; i++, nlines++)
            for (int j = 0; j < FIELDS; j++) snprintf(lines[nlines][j], 256, "%s", seed[i][j]);
        return;
    }
    while (nlines < MAXLINES && fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        if (!*buf) continue;
        memset(lines[nlines], 0, sizeof lines[nlines]);
        char *s = buf;
        for (int i = 0; i < FIELDS && s; i++) {
            char *bar = strchr(s, '|');
            if (bar) *bar = 0;
            snprintf(lines[nlines][i], 256, "%s", s);
            s = bar ? bar + 1 : NULL;
        }
        nlines++;
    }
    fclose(f);
}

static void save(void) {
    char p[600];
    path(p, sizeof p);
    FILE *f = fopen(p, "w");
    if (!f) return;
    for (int i = 0; i < nlines; i++) {
        int last = FIELDS - 1;
        while (last > 0 && !lines[i][last][0]) last--;
        fputs(lines[i][0], f);
        for (int j = 1; j <= last; j++) fprintf(f, "|%s", lines[i][j]);
        fputc('\n', f);
    }
    fclose(f);
}

static void narrow(const wchar *w, char *out, size_t n) {
    size_t i = 0;
    if (w) for (; w[i] && i + 1 < n; i++) out[i] = (char)w[i];
    out[i] = 0;
}

static size_t wlen(const char *s) { return strlen(s) + 1; }

static void widen(const char *s, wchar *out) {
    size_t i = 0;
    for (; s[i]; i++) out[i] = (unsigned char)s[i];
    out[i] = 0;
}

static int find(const char *kind, const char *name) {
    for (int i = 0; i < nlines; i++)
        if (!strcmp(lines[i][0], kind) && !strcasecmp(lines[i][1], name)) return i;
    return -1;
}




/* ---- printers ---- */

typedef struct {
    wchar *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
    void *pDevMode;
    wchar *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    uint32_t Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
} PRINTER_INFO_2;

static size_t printer_strings(int i) {
    return (wlen(lines[i][1]) + wlen(lines[i][3]) + wlen(lines[i][2]) + 1) * sizeof(wchar);
}

static wchar *put(wchar *at, const char *s, wchar **field) {
    *field = at;
    widen(s, at);
    return at + wlen(s);
}

static wchar *fill_printer(int i, PRINTER_INFO_2 *info, wchar *strings) {
    memset(info, 0, sizeof *info);
    strings = put(strings, lines[i][1], &info->pPrinterName);
    strings = put(strings, lines[i][3], &info->pPortName);
    strings = put(strings, lines[i][2], &info->pDriverName);
    *strings = 0;
    info->pDatatype = strings++;
    info->Attributes = 0x40; /* PRINTER_ATTRIBUTE_LOCAL */
    return strings;
}

int EnumPrintersW(uint32_t flags, wchar *name, uint32_t level, uint8_t *buf, uint32_t cb, uint32_t *needed, uint32_t *returned) {
    (void)flags; (void)name;
    load();
    size_t size = 0; int count = 0;
    for (int i = 0; i < nlines; i++)
        if (!strcmp(lines[i][0], "printer")) { size += sizeof(PRINTER_INFO_2) + printer_strings(i); count++; }
    *needed = (uint32_t)size; *returned = 0;
    if (level != 2 || cb < size) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    PRINTER_INFO_2 *infos = (PRINTER_INFO_2 *)buf;
    wchar *strings = (wchar *)(buf + count * sizeof(PRINTER_INFO_2));
    int k = 0;
    for (int i = 0; i < nlines; i++)
        if (!strcmp(lines[i][0], "printer")) strings = fill_printer(i, &infos[k++], strings);
    *returned = count;
    return 1;
}

typedef struct { int xcv; char name[256]; } HANDLE_DATA;

int OpenPrinterW(wchar *name, void **handle, void *defaults) {
    (void)defaults;
    char n[256];
    narrow(name, n, sizeof n);
    load();
    HANDLE_DATA *h = calloc(1, sizeof *h);
    if (!strncmp(n, ",XcvPort ", 9)) {
        h->xcv = 1;
        snprintf(h->name, sizeof h->name, "%s", n + 9);
        if (find("port", h->name) < 0) { free(h); errno = ERROR_INVALID_PRINTER_NAME; return 0; }
    } else {
        snprintf(h->name, sizeof h->name, "%s", n);
        if (find("printer", n) < 0) { free(h); errno = ERROR_INVALID_PRINTER_NAME; return 0; }
    }
    *handle = h;
    return 1;
}

int ClosePrinter(void *handle) { free(handle); return 1; }

int GetPrinterW(void *handle, uint32_t level, uint8_t *buf, uint32_t cb, uint32_t *needed) {
    HANDLE_DATA *h = handle;
    load();
    int i = find("printer", h->name);
    if (i < 0) { errno = ERROR_INVALID_PRINTER_NAME; return 0; }
    *needed = (uint32_t)(sizeof(PRINTER_INFO_2) + printer_strings(i));
    if (level != 2 || cb < *needed) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    fill_printer(i, (PRINTER_INFO_2 *)buf, (wchar *)(buf + sizeof(PRINTER_INFO_2)));
    return 1;
}

uint32_t GetPrinterDataW(void *handle, wchar *value, uint32_t *type, uint8_t *data, uint32_t size, uint32_t *needed) {
    HANDLE_DATA *h = handle;
    char v[128];
    narrow(value, v, sizeof v);
    load();
    int i = find("printer", h->name);
    if (i < 0 || strcasecmp(v, "Serial Number")) return ERROR_FILE_NOT_FOUND;
    *type = 1; /* REG_SZ */
    *needed = (uint32_t)strlen(lines[i][4]);
    if (size < *needed) return ERROR_INSUFFICIENT_BUFFER;
    memcpy(data, lines[i][4], *needed);
    return 0;
}

int GetDefaultPrinterW(wchar *buf, uint32_t *size) {
    load();
    for (int i = nlines - 1; i >= 0; i--) /* the last one set */
        if (!strcmp(lines[i][0], "default")) {
            uint32_t n = (uint32_t)wlen(lines[i][1]);
            if (!buf || *size < n) { *size = n; errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
            widen(lines[i][1], buf);
            *size = n;
            return 1;
        }
    *size = 0;
    errno = ERROR_FILE_NOT_FOUND;
    return 0;
}

int DeletePrinter(void *handle) {
    HANDLE_DATA *h = handle;
    load();
    int i = find("printer", h->name);
    if (i < 0) { errno = ERROR_INVALID_PRINTER_NAME; return 0; }
    memmove(lines[i], lines[i + 1], (size_t)(nlines - i - 1) * sizeof lines[0]);
    nlines--;
    save();
    return 1;
}

/* ---- ports ---- */

typedef struct { wchar *pPortName, *pMonitorName, *pDescription; uint32_t fPortType, Reserved; } PORT_INFO_2;

static const char *monitor(int i) { return atoi(lines[i][2]) & 8 ? "Standard TCP/IP Port" : "USB Monitor"; }

int EnumPortsW(wchar *name, uint32_t level, uint8_t *buf, uint32_t cb, uint32_t *needed, uint32_t *returned) {
    (void)name;
    load();
    size_t size = 0; int count = 0;
    for (int i = 0; i < nlines; i++)
        if (!strcmp(lines[i][0], "port")) { size += sizeof(PORT_INFO_2) + sizeof(wchar) * (2 * wlen(lines[i][1]) + wlen(monitor(i))); count++; }
    *needed = (uint32_t)size; *returned = 0;
    if (level != 2 || cb < size) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    PORT_INFO_2 *ports = (PORT_INFO_2 *)buf;
    wchar *strings = (wchar *)(buf + count * sizeof(PORT_INFO_2));
    int k = 0;
    for (int i = 0; i < nlines; i++) {
        if (strcmp(lines[i][0], "port")) continue;
        PORT_INFO_2 *p = &ports[k++];
        memset(p, 0, sizeof *p);
        strings = put(strings, lines[i][1], &p->pPortName);
        strings = put(strings, monitor(i), &p->pMonitorName);
        strings = put(strings, lines[i][1], &p->pDescription);
        p->fPortType = (uint32_t)atoi(lines[i][2]);
    }
    *returned = count;
    return 1;
}

typedef struct {
    wchar PortName[64];
    uint32_t Version, Protocol, Size, Reserved;
    wchar HostAddress[49];
    wchar SNMPCommunity[33];
    uint32_t DoubleSpool;
    wchar Queue[33];
    wchar IPAddress[16];
    uint8_t Reserved2[540];
    uint32_t PortNumber, SNMPEnabled, SNMPDevIndex;
} PORT_DATA_1;

int XcvDataW(void *handle, wchar *dataName, void *in, uint32_t cbIn, uint8_t *out, uint32_t cbOut, uint32_t *needed, uint32_t *status) {
    (void)in; (void)cbIn;
    HANDLE_DATA *h = handle;
    char d[64];
    narrow(dataName, d, sizeof d);
    load();
    int i = find("port", h->name);
    *needed = sizeof(PORT_DATA_1);
    if (!h->xcv || i < 0 || strcmp(d, "GetConfigInfo")) { *status = ERROR_INVALID_PRINTER_NAME; return 1; }
    if (cbOut < sizeof(PORT_DATA_1)) { *status = ERROR_INSUFFICIENT_BUFFER; return 1; }
    PORT_DATA_1 *pd = (PORT_DATA_1 *)out;
    memset(pd, 0, sizeof *pd);
    widen(lines[i][1], pd->PortName);
    pd->Version = 1;
    pd->Protocol = 1; /* RAW */
    pd->Size = sizeof *pd;
    widen(lines[i][3], pd->HostAddress);
    widen(lines[i][4], pd->IPAddress);
    pd->PortNumber = (uint32_t)atoi(lines[i][5]);
    *status = 0;
    return 1;
}

/* ---- newdev.dll ---- */

int UpdateDriverForPlugAndPlayDevicesW(void *hwnd, wchar *hardwareId, wchar *inf, uint32_t flags, int *reboot) {
    (void)hwnd; (void)flags;
    char hid[256], file[256];
    narrow(hardwareId, hid, sizeof hid);
    narrow(inf, file, sizeof file);
    for (char *p = file; *p; p++) if (*p == '\\') *p = '/'; /* the driver package's Windows path */
    struct stat st;
    if (stat(file, &st) != 0) { errno = ERROR_FILE_NOT_FOUND; return 0; }
    load();
    int i = find("wiadriver", hid);
    if (i < 0 && nlines < MAXLINES) i = nlines++;
    memset(lines[i], 0, sizeof lines[i]);
    snprintf(lines[i][0], 256, "wiadriver");
    snprintf(lines[i][1], 256, "%s", hid);
    snprintf(lines[i][2], 256, "%s", file);
    save();
    if (reboot) *reboot = 0;
    return 1;
}
