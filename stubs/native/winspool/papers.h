/* Stand-in for: the photo printer driver's paper and tray tables (what a Windows printer driver
 * reports through DeviceCapabilities and uses when GDI renders a page). Shared by the spooler
 * stand-in (stubs/native/winspool/driver.c) and the printer DC (stubs/native/gdi32/printing.c).
 * Sizes are in tenths of a millimetre; "Borderless" papers are a little larger than the photo
 * and have no unprintable margin, the others a 1/8 inch one. */
#ifndef AIO_PAPERS_H
#define AIO_PAPERS_H
#include <string.h>

typedef struct { short id; const char *name; int width, height; } AIO_PAPER;

static const AIO_PAPER aio_papers[] = {
    { 1, "Letter", 2159, 2794 },
    { 5, "Legal", 2159, 3556 },
    { 9, "A4", 2100, 2970 },
    { 11, "A5", 1480, 2100 },
    { 70, "A6", 1050, 1480 },
    { 256, "4x6 in", 1016, 1524 },
    { 257, "4x6 in Borderless", 1041, 1549 },
    { 258, "5x7 in", 1270, 1778 },
    { 259, "5x7 in Borderless", 1295, 1803 },
    { 260, "8x10 in", 2032, 2540 },
    { 261, "4x7 in", 1016, 1778 },
    { 262, "4x8 in", 1016, 2032 },
    { 263, "4x12 in", 1016, 3048 },
};
#define AIO_PAPER_COUNT ((int)(sizeof aio_papers / sizeof aio_papers[0]))

typedef struct { short bin; const char *name; } AIO_BIN;
/* DMBIN_UPPER, DMBIN_LOWER (the photo tray is the top one), DMBIN_AUTO */
static const AIO_BIN aio_bins[] = { { 1, "Top Tray" }, { 2, "Bottom Tray" }, { 7, "Automatically Select" } };
#define AIO_BIN_COUNT 3

static inline const AIO_PAPER *aio_paper(short id) {
    for (int i = 0; i < AIO_PAPER_COUNT; i++) if (aio_papers[i].id == id) return &aio_papers[i];
    return NULL;
}

static inline int aio_borderless(const char *name) { return strstr(name, "Borderless") != NULL; }

/* The DEVMODEW fields the stand-in reads and writes (public part only, no driver extra). */
typedef struct {
    unsigned short dmDeviceName[32];
    short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    int dmFields;
    short dmOrientation, dmPaperSize, dmPaperLength, dmPaperWidth, dmScale, dmCopies, dmDefaultSource,
          dmPrintQuality, dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    unsigned short dmFormName[32];
    short dmLogPixels;
    int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    unsigned int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2,
                 dmPanningWidth, dmPanningHeight;
} AIO_DEVMODE;

#define AIO_DM_PAPERSIZE 0x2
#define AIO_DM_PAPERLENGTH 0x4
#define AIO_DM_PAPERWIDTH 0x8
#endif
