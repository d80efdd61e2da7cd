/*
 * Stand-in for StartWiaMgr.dll (the photo-import window started by AiOTransfer.exe) and for the
 * two user32.dll calls AiOTransfer.exe makes to watch that window (EnumWindows,
 * GetWindowThreadProcessId). StartWiaMgr opens a transfer "window" in this process that copies
 * the photos found under the memory card's root folder into the user's pictures folder
 * ($XDG_PICTURES_DIR, else ~/Pictures), then closes. Mapped by <dllmap> in AiOTransfer.exe.config.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

static volatile int window_open;
static void *const window_handle = (void *)(intptr_t)0x5741; /* the transfer window */

static int is_photo(const char *name)
{
    static const char *ext[] = { ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".bmp", ".gif" };
    const char *dot = strrchr(name, '.');
    if (!dot)
        return 0;
    for (size_t i = 0; i < sizeof ext / sizeof *ext; i++)
        if (strcasecmp(dot, ext[i]) == 0)
            return 1;
    return 0;
}

static int copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb");
    if (!in)
        return 0;
    FILE *out = fopen(to, "wb");
    if (!out) {
        fclose(in);
        return 0;
    }
    char buffer[65536];
    size_t n;
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
        fwrite(buffer, 1, n, out);
    fclose(in);
    fclose(out);
    return 1;
}

/* A free name in the pictures folder: name.ext, name (1).ext, ... */
static void target_name(const char *folder, const char *name, char *out, size_t size)
{
    snprintf(out, size, "%s/%s", folder, name);
    const char *dot = strrchr(name, '.');
    int base = dot ? (int)(dot - name) : (int)strlen(name);
    for (int i = 1; access(out, F_OK) == 0; i++)
        snprintf(out, size, "%s/%.*s (%d)%s", folder, base, name, i, dot ? dot : "");
}

static int copy_photos(const char *dir, const char *pictures)
{
    DIR *d = opendir(dir);
    if (!d)
        return 0;
    int copied = 0;
    struct dirent *e;
    while ((e = readdir(d)) != NULL) {
        if (e->d_name[0] == '.')
            continue;
        char path[4096];
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        struct stat st;
        if (stat(path, &st) != 0)
            continue;
        if (S_ISDIR(st.st_mode)) {
            copied += copy_photos(path, pictures);
        } else if (is_photo(e->d_name)) {
            char target[4096];
            target_name(pictures, e->d_name, target, sizeof target);
            if (copy_file(path, target)) {
                printf("StartWiaMgr: %s -> %s\n", path, target);
                copied++;
            }
        }
    }
    closedir(d);
    return copied;
}

static void *transfer(void *arg)
{
    char *root = arg;
    char pictures[4096];
    const char *xdg = getenv("XDG_PICTURES_DIR");
    if (xdg && *xdg)
        snprintf(pictures, sizeof pictures, "%s", xdg);
    else
        snprintf(pictures, sizeof pictures, "%s/Pictures", getenv("HOME") ? getenv("HOME") : ".");
    mkdir(pictures, 0755);
    time_t start = time(NULL);
    int copied = copy_photos(root, pictures);
    printf("StartWiaMgr: %d photo(s) copied from %s to %s\n", copied, root, pictures);
    fflush(stdout);
    /* The window stays up for a moment with its result, as the import window does. */
    while (time(NULL) - start < 2)
        usleep(100000);
    free(root);
    window_open = 0;
    return NULL;
}

int StartWiaMgr(int osVersion, const char *path)
{
    pthread_t thread;
    char *root = strdup(path ? path : ".");
    /* The card's root comes as Windows writes it (the host adds a backslash: "X:\"). */
    for (char *c = root; *c; c++)
        if (*c == '\\')
            *c = '/';
    window_open = 1;
    if (pthread_create(&thread, NULL, transfer, root) != 0) {
        window_open = 0;
        return 0;
    }
    pthread_detach(thread);
    return 1;
}

typedef int (*enum_windows_cb)(void *hwnd, int lParam);

int EnumWindows(enum_windows_cb callback, int lParam)
{
    if (window_open)
        callback(window_handle, lParam);
    return 1;
}

int GetWindowThreadProcessId(void *hwnd, int *processId)
{
    if (processId)
        *processId = (hwnd == window_handle && window_open) ? (int)getpid() : 0;
    return hwnd == window_handle ? 1 : 0;
}
