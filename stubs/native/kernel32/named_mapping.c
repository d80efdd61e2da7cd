/*
 * Stand-in for kernel32.dll (Windows), installer part: named shared memory (a file mapping on the
 * paging file, hFile = INVALID_HANDLE_VALUE) that the installer opens and the Wi-Fi setup utility
 * writes its result to (029 ProcessCommunication), the memory copy it uses, and the WOW64
 * file-system redirection switches (no redirection on this system). A named mapping is POSIX
 * shared memory (shm_open "/<name>"); its handle is the mapping handle of kernel32.c, so
 * MapViewOfFile, UnmapViewOfFile and CloseHandle there serve it.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct handle {
    int kind; /* 2 mapping, as in kernel32.c */
    int fd;
    int writable;
} handle_t;

static void shm_name(const uint16_t *name, char *out, size_t size)
{
    size_t n = 0;
    out[n++] = '/';
    while (name && *name && n + 1 < size) {
        uint16_t c = *name++;
        out[n++] = (c == '/' || c == '\\' || c > 0x7E) ? '_' : (char)c;
    }
    out[n] = 0;
}

static handle_t *mapping(int fd)
{
    handle_t *h = calloc(1, sizeof *h);
    h->kind = 2;
    h->fd = fd;
    h->writable = 1;
    return h;
}

void *CreateFileMappingW(void *file, void *security, uint32_t protect, uint32_t sizeHigh,
                         uint32_t sizeLow, const uint16_t *name)
{
    char path[256];
    struct stat st;
    uint64_t size = ((uint64_t)sizeHigh << 32) | sizeLow;
    if (file != (void *)(intptr_t)-1 || name == NULL)
        return NULL;
    shm_name(name, path, sizeof path);
    int fd = shm_open(path, O_CREAT | O_RDWR, 0666);
    if (fd < 0)
        return NULL;
    if (fstat(fd, &st) == 0 && (uint64_t)st.st_size < size)
        ftruncate(fd, (off_t)size);
    return mapping(fd);
}

void *OpenFileMappingW(uint32_t access, int inherit, const uint16_t *name)
{
    char path[256];
    shm_name(name, path, sizeof path);
    int fd = shm_open(path, O_RDWR, 0666);
    return fd < 0 ? NULL : mapping(fd);
}

void RtlMoveMemory(void *destination, const void *source, size_t length)
{
    memmove(destination, source, length);
}

int Wow64DisableWow64FsRedirection(void **oldValue)
{
    if (oldValue)
        *oldValue = NULL;
    return 1;
}

int Wow64RevertWow64FsRedirection(void *oldValue)
{
    return 1;
}
