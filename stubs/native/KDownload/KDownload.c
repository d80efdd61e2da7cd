/* Stand-in for KDownload.dll, the vendor's download engine (not in the repo), with the entry points
 * that 046 AiODownloader reaches. Jobs are local copies: the source is a file:// URL or a path; a
 * worker thread copies each job's file into <location>/<name> in 64 KB blocks and reports through
 * the engine's callbacks (job start, job progress, overall progress, job completed, job error).
 * Strings come as UTF-16 (CharSet.Unicode). Mapped by AiO.dll.config (KDownload.dll). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <sys/stat.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { uint64_t TotalSize; uint64_t ReceivedSize; uint32_t State; } JobInfo;

typedef void (*StartCb)(GUID, JobInfo, void *);
typedef void (*ProgressCb)(GUID, uint64_t, uint64_t, void *);
typedef void (*CompletedCb)(GUID, JobInfo, void *);
typedef void (*ErrorCb)(GUID, uint32_t, void *);
typedef void (*DownloadProgressCb)(uint32_t, uint32_t, uint64_t, uint64_t);

#define E_FAIL_DOWNLOAD 0x80200010u
#define MAX_JOBS 256

typedef struct { GUID id; char source[4096]; char target[4096]; JobInfo info; } Job;

typedef struct {
    Job jobs[MAX_JOBS];
    int count;
    volatile int stop;
    pthread_t worker;
    int running;
    StartCb start; void *startCtx;
    ProgressCb progress; void *progressCtx;
    CompletedCb completed; void *completedCtx;
    ErrorCb error; void *errorCtx;
    DownloadProgressCb overall;
} Instance;

static void utf16_to_utf8(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    if (!in) { out[0] = 0; return; }
    while (*in && n + 4 < size) {
        uint32_t c = *in++;
        if (c >= 0xD800 && c < 0xDC00 && *in >= 0xDC00 && *in < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*in++ - 0xDC00);
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

void *KDownload_CreateInstance(void) { return calloc(1, sizeof(Instance)); }

void KDownload_ReleaseInstance(void *h)
{
    Instance *in = h;
    if (!in) return;
    in->stop = 1;
    if (in->running && !pthread_equal(in->worker, pthread_self())) pthread_join(in->worker, NULL);
    free(in);
}

int KDownload_Startup(void *h) { return h != NULL; }
int KDownload_SetOption(void *h, const uint16_t *key, const uint16_t *value) { return h != NULL; }
int KDownload_SetUserProxy(void *h, int type, const uint16_t *server, uint32_t port, const uint16_t *user, const uint16_t *password) { return h != NULL; }

void KDownload_SetJobStartupCallback(void *h, StartCb cb, void *ctx) { Instance *in = h; in->start = cb; in->startCtx = ctx; }
void KDownload_SetJobProgressCallback(void *h, ProgressCb cb, void *ctx) { Instance *in = h; in->progress = cb; in->progressCtx = ctx; }
void KDownload_SetJobCompletedCallback(void *h, CompletedCb cb, void *ctx) { Instance *in = h; in->completed = cb; in->completedCtx = ctx; }
void KDownload_SetJobErrorCallback(void *h, ErrorCb cb, void *ctx) { Instance *in = h; in->error = cb; in->errorCtx = ctx; }
void KDownload_SetDownloadProgressCallback(void *h, DownloadProgressCb cb, void *ctx) { Instance *in = h; in->overall = cb; }

uint32_t KDownload_AddJobEx(void *h, GUID *jobId, const uint16_t *source, const uint16_t *location, const uint16_t *name, const uint16_t *md5)
{
    Instance *in = h;
    char dir[4096], file[1024];
    Job *job;
    int i;
    if (!in || in->count >= MAX_JOBS) return E_FAIL_DOWNLOAD;
    job = &in->jobs[in->count];
    memset(job, 0, sizeof(Job));
    job->id.d1 = (uint32_t)rand(); job->id.d2 = (uint16_t)rand(); job->id.d3 = (uint16_t)(in->count + 1);
    for (i = 0; i < 8; i++) job->id.d4[i] = (uint8_t)rand();
    utf16_to_utf8(source, job->source, sizeof(job->source));
    utf16_to_utf8(location, dir, sizeof(dir));
    utf16_to_utf8(name, file, sizeof(file));
    snprintf(job->target, sizeof(job->target), "%s/%s", dir, file);
    *jobId = job->id;
    in->count++;
    return 0;
}

static const char *local_path(const char *source)
{
    if (strncmp(source, "file://", 7) == 0) return source + 7;
    if (strstr(source, "://")) return NULL;
    return source;
}

static void *run_jobs(void *arg)
{
    Instance *in = arg;
    uint64_t totalSize = 0, received = 0;
    uint32_t done = 0;
    char buffer[65536];
    int i;
    for (i = 0; i < in->count; i++) {
        struct stat st;
        const char *path = local_path(in->jobs[i].source);
        if (path && stat(path, &st) == 0) { in->jobs[i].info.TotalSize = (uint64_t)st.st_size; totalSize += (uint64_t)st.st_size; }
    }
    for (i = 0; i < in->count && !in->stop; i++) {
        Job *job = &in->jobs[i];
        const char *path = local_path(job->source);
        FILE *src = path ? fopen(path, "rb") : NULL;
        FILE *dst = src ? fopen(job->target, "wb") : NULL;
        size_t n;
        if (!src || !dst) {
            if (src) fclose(src);
            if (in->error) in->error(job->id, E_FAIL_DOWNLOAD, in->errorCtx);
            return NULL;
        }
        job->info.State = 1;
        if (in->start) in->start(job->id, job->info, in->startCtx);
        while (!in->stop && (n = fread(buffer, 1, sizeof(buffer), src)) > 0) {
            fwrite(buffer, 1, n, dst);
            job->info.ReceivedSize += n;
            received += n;
            if (in->progress) in->progress(job->id, job->info.TotalSize, job->info.ReceivedSize, in->progressCtx);
            if (in->overall) in->overall((uint32_t)in->count, done, totalSize, received);
        }
        fclose(src);
        fclose(dst);
        if (in->stop) break;
        done++;
        job->info.State = 2;
        if (in->overall) in->overall((uint32_t)in->count, done, totalSize, received);
        if (in->completed) in->completed(job->id, job->info, in->completedCtx);
    }
    return NULL;
}

uint32_t KDownload_StartAllJobs(void *h)
{
    Instance *in = h;
    if (!in) return E_FAIL_DOWNLOAD;
    in->stop = 0;
    if (pthread_create(&in->worker, NULL, run_jobs, in) != 0) return E_FAIL_DOWNLOAD;
    in->running = 1;
    return 0;
}

uint32_t KDownload_StopAllJobs(void *h)
{
    Instance *in = h;
    if (in) in->stop = 1;
    return 0;
}
