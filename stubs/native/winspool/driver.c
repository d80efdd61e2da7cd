/* Stand-in for: the printer driver side of winspool.drv that Inkjet.Printing.Win32 calls
 * (DocumentPropertiesW, DeviceCapabilitiesW, SetJobA): every printer of the spooler stand-in
 * gets the photo printer's DEVMODE, papers and trays from papers.h. Driver-private queries
 * (duplex offset, N-up, scale to fit) are not supported and answer -1, as an unsupported
 * capability does. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include "papers.h"

typedef uint16_t wchar;
#define DM_OUT_BUFFER 2
#define DM_IN_BUFFER 8
#define DC_PAPERS 2
#define DC_PAPERSIZE 3
#define DC_BINS 6
#define DC_BINNAMES 12
#define DC_PAPERNAMES 16

static void widen_n(const char *s, wchar *out, int n) {
    int i = 0;
    for (; s[i] && i + 1 < n; i++) out[i] = (unsigned char)s[i];
    for (; i < n; i++) out[i] = 0;
}

int DocumentPropertiesW(void *hwnd, void *printer, wchar *device, AIO_DEVMODE *out, AIO_DEVMODE *in, uint32_t mode) {
    (void)hwnd; (void)printer;
    if (mode == 0) return (int)sizeof(AIO_DEVMODE);
    if (!(mode & DM_OUT_BUFFER) || !out) return 1;
    if ((mode & DM_IN_BUFFER) && in) { memmove(out, in, sizeof *out); return 1; }
    memset(out, 0, sizeof *out);
    for (int i = 0; i < 31 && device && device[i]; i++) out->dmDeviceName[i] = device[i];
    out->dmSpecVersion = 0x401;
    out->dmSize = (short)sizeof(AIO_DEVMODE);
    /* DM_ORIENTATION | DM_PAPERSIZE | DM_COPIES | DM_DEFAULTSOURCE | DM_DUPLEX */
    out->dmFields = 0x1 | AIO_DM_PAPERSIZE | 0x100 | 0x200 | 0x1000;
    out->dmOrientation = 1;
    out->dmPaperSize = 1;
    out->dmCopies = 1;
    out->dmDefaultSource = 7;
    out->dmDuplex = 1;
    return 1;
}

int DeviceCapabilitiesW(wchar *device, wchar *port, uint16_t cap, void *output, void *devmode) {
    (void)device; (void)port; (void)devmode;
    switch (cap) {
    case DC_PAPERS:
        if (output) for (int i = 0; i < AIO_PAPER_COUNT; i++) ((short *)output)[i] = aio_papers[i].id;
        return AIO_PAPER_COUNT;
    case DC_PAPERNAMES:
        if (output) for (int i = 0; i < AIO_PAPER_COUNT; i++) widen_n(aio_papers[i].name, (wchar *)output + 64 * i, 64);
        return AIO_PAPER_COUNT;
    case DC_PAPERSIZE:
        if (output) for (int i = 0; i < AIO_PAPER_COUNT; i++) {
            ((int32_t *)output)[2 * i] = aio_papers[i].width;
            ((int32_t *)output)[2 * i + 1] = aio_papers[i].height;
        }
        return AIO_PAPER_COUNT;
    case DC_BINS:
        if (output) for (int i = 0; i < AIO_BIN_COUNT; i++) ((short *)output)[i] = aio_bins[i].bin;
        return AIO_BIN_COUNT;
    case DC_BINNAMES:
        if (output) for (int i = 0; i < AIO_BIN_COUNT; i++) widen_n(aio_bins[i].name, (wchar *)output + 24 * i, 24);
        return AIO_BIN_COUNT;
    default:
        return -1;
    }
}

/* Job control: the stand-in prints each page as it ends, so there is nothing left to pause,
 * cancel or delete; the command is recorded in the log. */
int SetJobA(void *printer, uint32_t job, uint32_t level, void *info, uint32_t command) {
    (void)printer; (void)level; (void)info;
    fprintf(stderr, "winspool stand-in: SetJob %u command %u\n", job, command);
    return 1;
}
