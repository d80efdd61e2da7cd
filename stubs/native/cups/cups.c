/* Stand-in for: the CUPS client library (libcups.so.2) that Mono's System.Drawing asks for the
 * installed printers (PrinterSettings.InstalledPrinters, the default printer). It answers from
 * the print spooler stand-in's file, AIO_SPOOLER_DIR/spooler.txt (default
 * ~/.aio-standin/spooler/spooler.txt; see stubs/native/winspool): each "printer|<name>|..." line is
 * a destination, "default|<name>" the default one. Mono loads it from the program folder when
 * that folder is on LD_LIBRARY_PATH (the build writes it there as libcups.so.2); printers have no
 * PPD here, so their settings stay Mono's defaults. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char *name, *value; } cups_option_t;
typedef struct { char *name, *instance; int is_default, num_options; cups_option_t *options; } cups_dest_t;

#include "../spooler.h"

/* The printer names (with no file: the spooler stand-in's own printer) and the default one. */
static int read_printers(char names[][256], int max, char *def) {
    char p[600], line[1600];
    int n = 0;
    *def = 0;
    spooler_path(p, sizeof p);
    FILE *f = fopen(p, "r");
    if (!f) {
        snprintf(names[0], 256, "Velneto AiO 5250");
        snprintf(def, 256, "Velneto AiO 5250");
        return 1;
    }
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *name = strchr(line, '|');
        if (!name) continue;
        *name++ = 0;
        name[strcspn(name, "|")] = 0;
        if (!strcmp(line, "printer") && n < max) snprintf(names[n++], 256, "%s", name);
        else if (!strcmp(line, "default")) snprintf(def, 256, "%s", name);
    }
    fclose(f);
    return n;
}

int cupsGetDests(cups_dest_t **dests) {
    static char names[64][256];
    char def[256];
    int n = read_printers(names, 64, def);
    *dests = calloc(n ? n : 1, sizeof(cups_dest_t));
    for (int i = 0; i < n; i++) {
        cups_dest_t *d = &(*dests)[i];
        d->name = strdup(names[i]);
        d->is_default = !strcmp(names[i], def);
        d->num_options = 2;
        d->options = calloc(2, sizeof(cups_option_t));
        d->options[0].name = strdup("printer-state");
        d->options[0].value = strdup("3"); /* idle */
        d->options[1].name = strdup("printer-info");
        d->options[1].value = strdup(names[i]);
    }
    return n;
}

void cupsFreeDests(int n, cups_dest_t *dests) {
    for (int i = 0; i < n; i++) {
        for (int j = 0; j < dests[i].num_options; j++) {
            free(dests[i].options[j].name);
            free(dests[i].options[j].value);
        }
        free(dests[i].options);
        free(dests[i].name);
    }
    free(dests);
}

const char *cupsGetDefault(void) {
    static char names[64][256], def[256];
    read_printers(names, 64, def);
    return *def ? def : NULL;
}

/* No printer has a PPD file. */
const char *cupsGetPPD(const char *printer) { (void)printer; return NULL; }
void *ppdOpenFile(const char *file) { (void)file; return NULL; }
