/*
 * Stand-in for kernel32.dll (Windows): the file-mapping, global-memory, library-loading and
 * system-information calls that the raw-scan (.norderix) readers, the TWAIN containers and the
 * WIA scan job make. Built on POSIX open/mmap/dlopen; mapped by <dllmap> in AiO.dll.config.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define OPEN_ALWAYS 4
#define TRUNCATE_EXISTING 5
#define PAGE_READWRITE 0x04
#define FILE_MAP_WRITE 0x0002

static __thread uint32_t last_error;

typedef struct handle {
    int kind; /* 1 file, 2 mapping */
    int fd;
    int writable;
} handle_t;

typedef struct view {
    void *address;
    size_t length;
    struct view *next;
} view_t;

static view_t *views;

static uint32_t win_error(int err)
{
    switch (err) {
    case ENOENT: return 2;  /* ERROR_FILE_NOT_FOUND */
    case EACCES: return 5;  /* ERROR_ACCESS_DENIED */
    case ENOMEM: return 8;  /* ERROR_NOT_ENOUGH_MEMORY */
    case EEXIST: return 80; /* ERROR_FILE_EXISTS */
    default: return 31;     /* ERROR_GEN_FAILURE */
    }
}

uint32_t GetLastError(void) { return last_error; }

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *security,
                 uint32_t disposition, uint32_t flags, void *templ)
{
    int oflags = (access & GENERIC_WRITE) ? O_RDWR : O_RDONLY;
    switch (disposition) {
    case CREATE_NEW: oflags |= O_CREAT | O_EXCL; break;
    case CREATE_ALWAYS: oflags |= O_CREAT | O_TRUNC; break;
    case OPEN_ALWAYS: oflags |= O_CREAT; break;
    case TRUNCATE_EXISTING: oflags |= O_TRUNC; break;
    default: break;
    }
    int fd = open(name, oflags, 0644);
    if (fd < 0) {
        last_error = win_error(errno);
        return INVALID_HANDLE_VALUE;
    }
    handle_t *h = calloc(1, sizeof *h);
    h->kind = 1;
    h->fd = fd;
    h->writable = (access & GENERIC_WRITE) != 0;
    last_error = 0;
    return h;
}

void *CreateFileMapping(void *file, void *security, uint32_t protect, uint32_t sizeHigh,
                        uint32_t sizeLow, const char *name)
{
    handle_t *f = file;
    if (f == NULL || f == INVALID_HANDLE_VALUE || f->kind != 1) {
        last_error = 6; /* ERROR_INVALID_HANDLE */
        return NULL;
    }
    handle_t *m = calloc(1, sizeof *m);
    m->kind = 2;
    m->fd = dup(f->fd);
    m->writable = (protect & PAGE_READWRITE) != 0 && f->writable;
    uint64_t size = ((uint64_t)sizeHigh << 32) | sizeLow;
    struct stat st;
    if (size > 0 && m->writable && fstat(m->fd, &st) == 0 && (uint64_t)st.st_size < size)
        ftruncate(m->fd, (off_t)size);
    last_error = 0;
    return m;
}

void *OpenFileMapping(uint32_t access, int inherit, const char *name)
{
    last_error = 2;
    return NULL;
}

void *MapViewOfFile(void *mapping, uint32_t access, uint32_t offsetHigh, uint32_t offsetLow,
                    uint32_t bytes)
{
    handle_t *m = mapping;
    if (m == NULL || m->kind != 2) {
        last_error = 6;
        return NULL;
    }
    off_t offset = (off_t)(((uint64_t)offsetHigh << 32) | offsetLow);
    size_t length = bytes;
    if (length == 0) {
        struct stat st;
        if (fstat(m->fd, &st) != 0 || st.st_size <= offset) {
            last_error = win_error(errno);
            return NULL;
        }
        length = (size_t)(st.st_size - offset);
    }
    int prot = PROT_READ | ((m->writable && (access & FILE_MAP_WRITE)) ? PROT_WRITE : 0);
    void *address = mmap(NULL, length, prot, MAP_SHARED, m->fd, offset);
    if (address == MAP_FAILED) {
        last_error = win_error(errno);
        return NULL;
    }
    view_t *v = malloc(sizeof *v);
    v->address = address;
    v->length = length;
    v->next = views;
    views = v;
    last_error = 0;
    return address;
}

int UnmapViewOfFile(void *address)
{
    for (view_t **p = &views; *p; p = &(*p)->next) {
        if ((*p)->address == address) {
            view_t *v = *p;
            *p = v->next;
            munmap(v->address, v->length);
            free(v);
            return 1;
        }
    }
    last_error = 487; /* ERROR_INVALID_ADDRESS */
    return 0;
}

int CloseHandle(void *handle)
{
    handle_t *h = handle;
    if (h == NULL || h == INVALID_HANDLE_VALUE) {
        last_error = 6;
        return 0;
    }
    if (h->kind == 3) return 1; /* a token: see stubs/native/token.h */
    close(h->fd);
    free(h);
    return 1;
}

typedef struct {
    uint32_t oemId;
    uint32_t pageSize;
    void *minimumApplicationAddress;
    void *maximumApplicationAddress;
    uintptr_t activeProcessorMask;
    uint32_t numberOfProcessors;
    uint32_t processorType;
    uint32_t allocationGranularity;
    uint16_t processorLevel;
    uint16_t processorRevision;
} system_info_t;

void GetSystemInfo(system_info_t *info)
{
    memset(info, 0, sizeof *info);
    info->pageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    info->allocationGranularity = 65536;
    info->numberOfProcessors = (uint32_t)sysconf(_SC_NPROCESSORS_ONLN);
    info->minimumApplicationAddress = (void *)0x10000;
    info->maximumApplicationAddress = (void *)(uintptr_t)0x7ffffffeffffULL;
}

/* Global memory: a movable block's handle is its own address here. */
void *GlobalAlloc(uint32_t flags, int size) { return calloc(1, size > 0 ? (size_t)size : 1); }
void *GlobalLock(void *handle) { return handle; }
int GlobalUnlock(void *handle) { return 1; }
void *GlobalFree(void *handle) { free(handle); return NULL; }

static char dll_directory[4096];

/* The folder LoadLibrary searches for a library named without a folder. */
int SetDllDirectory(const char *path)
{
    struct stat st;
    if (path == NULL || *path == 0) {
        dll_directory[0] = 0;
        return 1;
    }
    if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode) || strlen(path) >= sizeof dll_directory) {
        last_error = 3; /* ERROR_PATH_NOT_FOUND */
        return 0;
    }
    strcpy(dll_directory, path);
    return 1;
}

void *LoadLibrary(const char *path)
{
    void *library = NULL;
    if (dll_directory[0] && strchr(path, '/') == NULL) {
        char full[8192];
        snprintf(full, sizeof full, "%s/%s", dll_directory, path);
        library = dlopen(full, RTLD_NOW);
    }
    if (library == NULL)
        library = dlopen(path, RTLD_NOW);
    last_error = library ? 0 : 126; /* ERROR_MOD_NOT_FOUND */
    return library;
}

int FreeLibrary(void *library)
{
    if (library == NULL) {
        last_error = 6;
        return 0;
    }
    return dlclose(library) == 0;
}

void *GetProcAddress(void *library, const char *name) { return dlsym(library, name); }

/* Address-space reservation (MEM_RESERVE) and release (MEM_RELEASE), as the helper process
   reserves a large block to see how much contiguous space it has. */
void *VirtualAlloc(void *address, size_t size, uint32_t type, uint32_t protect)
{
    int prot = (type & 0x1000 /* MEM_COMMIT */) ? PROT_READ | PROT_WRITE : PROT_NONE;
    void *block = mmap(address, size, prot, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
    if (block == MAP_FAILED) {
        last_error = 8;
        return NULL;
    }
    view_t *v = malloc(sizeof *v);
    v->address = block;
    v->length = size;
    v->next = views;
    views = v;
    return block;
}

int VirtualFree(void *address, size_t size, uint32_t type)
{
    return UnmapViewOfFile(address);
}
