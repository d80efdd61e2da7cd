/* Stand-in for the Windows service control manager calls (advapi32.dll) that
   Inkjet.Utilities ServiceUtility makes, for the services the programs start and stop (the
   scanner service, the host and discovery services) and Inkjet.AdminUtility's service verbs.
   The installed services are the files of one folder, $AIO_SERVICES_DIR (default
   ~/.local/share/Velneto AiO/Services): a service exists when a file of its name is there, and the
   file holds its state as SERVICE_STATUS.dwCurrentState (1 stopped, 4 running). Starting and
   stopping write that state; no process is run. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <dirent.h>
#include <sys/stat.h>

typedef uint16_t WCHAR;
typedef struct { uint32_t type, state, accepted, exitCode, specificExitCode, checkPoint, waitHint; } service_status_t;
typedef struct { int magic; char path[4096]; } service_t;

#define MANAGER_MAGIC 0x53434d31
#define SERVICE_MAGIC 0x53525631
#define STOPPED 1
#define RUNNING 4
#define CONTROL_STOP 1
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_INVALID_HANDLE 6

static uint32_t last_error;

static void folder(char *out, size_t cap)
{
    const char *dir = getenv("AIO_SERVICES_DIR");
    if (dir && *dir)
        snprintf(out, cap, "%s", dir);
    else
        snprintf(out, cap, "%s/.local/share/Velneto AiO/Services", getenv("HOME") ? getenv("HOME") : ".");
}

static void to_utf8(const WCHAR *s, char *out, size_t cap)
{
    size_t n = 0;
    for (; s && *s && n + 4 < cap; s++) {
        uint32_t c = *s;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | (c >> 6)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xE0 | (c >> 12)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

static int read_state(const service_t *s)
{
    FILE *f = fopen(s->path, "r");
    int state = STOPPED;
    if (!f) return -1;
    if (fscanf(f, "%d", &state) != 1) state = STOPPED;
    fclose(f);
    return state;
}

static int write_state(const service_t *s, int state)
{
    FILE *f = fopen(s->path, "w");
    if (!f) { last_error = (uint32_t)errno; return 0; }
    fprintf(f, "%d\n", state);
    fclose(f);
    return 1;
}

void *OpenSCManagerW(const WCHAR *machine, const WCHAR *database, uint32_t access)
{
    int *manager = malloc(sizeof(int));
    *manager = MANAGER_MAGIC;
    return manager;
}

void *OpenServiceW(void *manager, const WCHAR *name, uint32_t access)
{
    char dir[2048], utf8[1024];
    struct stat st;
    service_t *s;
    if (!manager || *(int *)manager != MANAGER_MAGIC) { last_error = ERROR_INVALID_HANDLE; return NULL; }
    folder(dir, sizeof dir);
    to_utf8(name, utf8, sizeof utf8);
    s = calloc(1, sizeof *s);
    s->magic = SERVICE_MAGIC;
    snprintf(s->path, sizeof s->path, "%s/%s", dir, utf8);
    if (stat(s->path, &st) != 0) { /* service names are case-insensitive */
        DIR *d = opendir(dir);
        struct dirent *e;
        while (d && (e = readdir(d)))
            if (!strcasecmp(e->d_name, utf8)) { snprintf(s->path, sizeof s->path, "%s/%s", dir, e->d_name); break; }
        if (d) closedir(d);
    }
    if (!*utf8 || strchr(utf8, '/') || stat(s->path, &st) != 0 || !S_ISREG(st.st_mode)) {
        free(s);
        last_error = ERROR_SERVICE_DOES_NOT_EXIST;
        return NULL;
    }
    return s;
}

int QueryServiceStatus(void *handle, service_status_t *status)
{
    service_t *s = handle;
    int state;
    if (!s || s->magic != SERVICE_MAGIC || (state = read_state(s)) < 0) { last_error = ERROR_INVALID_HANDLE; return 0; }
    memset(status, 0, sizeof *status);
    status->type = 0x10; /* SERVICE_WIN32_OWN_PROCESS */
    status->state = (uint32_t)state;
    status->accepted = state == RUNNING ? 1 : 0;
    return 1;
}

int StartServiceW(void *handle, int argc, void *argv)
{
    service_t *s = handle;
    if (!s || s->magic != SERVICE_MAGIC) { last_error = ERROR_INVALID_HANDLE; return 0; }
    return write_state(s, RUNNING);
}

int ControlService(void *handle, uint32_t control, service_status_t *status)
{
    service_t *s = handle;
    if (!s || s->magic != SERVICE_MAGIC || control != CONTROL_STOP) { last_error = ERROR_INVALID_HANDLE; return 0; }
    if (!write_state(s, STOPPED)) return 0;
    return QueryServiceStatus(handle, status);
}

int CloseServiceHandle(void *handle)
{
    if (!handle) return 0;
    free(handle);
    return 1;
}

/* The calls Mono's System.ServiceProcess.ServiceController makes on Windows (the installer's
   service actions construct one): the name lookups, the status in its SERVICE_STATUS_PROCESS form
   and the dependents a stop looks at. A service's display name is its name; no service depends
   on another. Mono takes the error of a failed call from errno. */
#define ERROR_INSUFFICIENT_BUFFER 122

static int key_name(void *manager, const WCHAR *display, WCHAR *out, uint32_t *cch)
{
    size_t n = 0;
    void *s = OpenServiceW(manager, display, 0);
    if (!s) { errno = ERROR_SERVICE_DOES_NOT_EXIST; return 0; }
    CloseServiceHandle(s);
    while (display[n]) n++;
    if (!out || *cch <= n) { *cch = (uint32_t)n; errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    memcpy(out, display, (n + 1) * sizeof(WCHAR));
    *cch = (uint32_t)n;
    return 1;
}

int GetServiceKeyNameW(void *manager, const WCHAR *display, WCHAR *out, uint32_t *cch)
{
    return key_name(manager, display, out, cch);
}

int GetServiceDisplayNameW(void *manager, const WCHAR *name, WCHAR *out, uint32_t *cch)
{
    return key_name(manager, name, out, cch);
}

int QueryServiceStatusEx(void *handle, int level, uint8_t *buffer, uint32_t size, uint32_t *needed)
{
    const uint32_t full = sizeof(service_status_t) + 2 * sizeof(uint32_t); /* + process id, flags */
    *needed = full;
    if (!buffer || size < full) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    memset(buffer, 0, full);
    if (!QueryServiceStatus(handle, (service_status_t *)buffer)) { errno = ERROR_INVALID_HANDLE; return 0; }
    return 1;
}

int EnumDependentServicesW(void *handle, uint32_t state, void *services, uint32_t size, uint32_t *needed, uint32_t *count)
{
    *needed = 0;
    *count = 0;
    return 1;
}
