/* Stand-in for VideoFrame.dll (the FFmpeg-based frame reader of 032 VideoFrameInvoke): hands
 * on to the ffprobe/ffmpeg programs of the Debian package ffmpeg, reading the video file given.
 * Only the entry points the playback and grab paths reach. One ffmpeg keeps decoding forward
 * from the last frame asked for; a frame behind it or far ahead starts a new one there. Going
 * backwards, the new one starts up to a second earlier and the frames up to the one asked for
 * are kept, so backward play does not start ffmpeg for every frame. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef struct {
    char path[4096];
    char quoted[8300];
    char codec[128];
    char status[256];
    unsigned width, height, nframes, next;
    double fps, start;
    FILE *pipe;
    unsigned char *kept;
    unsigned keptFrom, keptCount;
} VideoInstance;

static void quote(const char *in, char *out) {
    char *o = out;
    *o++ = '\'';
    for (; *in; in++) {
        if (*in == '\'') { memcpy(o, "'\\''", 4); o += 4; }
        else *o++ = *in;
    }
    *o++ = '\''; *o = 0;
}

void *NewInstance(const char *fileName) {
    VideoInstance *v = calloc(1, sizeof(VideoInstance));
    char cmd[9000], line[512];
    FILE *p;
    strncpy(v->path, fileName, sizeof(v->path) - 1);
    quote(fileName, v->quoted);
    snprintf(cmd, sizeof(cmd), "ffprobe -v error -select_streams v:0 -count_packets -show_entries "
             "stream=codec_name,width,height,r_frame_rate,start_time,nb_read_packets -of default=nw=1 %s 2>/dev/null", v->quoted);
    p = popen(cmd, "r");
    if (!p) { free(v); return NULL; }
    while (fgets(line, sizeof(line), p)) {
        unsigned a, b;
        line[strcspn(line, "\r\n")] = 0;
        if (!strncmp(line, "codec_name=", 11)) strncpy(v->codec, line + 11, sizeof(v->codec) - 1);
        else if (!strncmp(line, "width=", 6)) v->width = atoi(line + 6);
        else if (!strncmp(line, "height=", 7)) v->height = atoi(line + 7);
        else if (!strncmp(line, "nb_read_packets=", 16)) v->nframes = atoi(line + 16);
        else if (sscanf(line, "r_frame_rate=%u/%u", &a, &b) == 2 && b) v->fps = (double)a / b;
        else if (!strncmp(line, "start_time=", 11)) v->start = atof(line + 11);
    }
    pclose(p);
    if (!v->width || !v->height || !v->nframes || v->fps <= 0) { free(v); return NULL; }
    return v;
}

static void stop(VideoInstance *v) {
    if (v->pipe) pclose(v->pipe);
    v->pipe = NULL;
}

void CloseInstance(void *h) { stop(h); free(((VideoInstance *)h)->kept); free(h); }
void GetVideoFileName(void *h, char *out) { strcpy(out, ((VideoInstance *)h)->path); }
void GetStatus(void *h, char *out) { strcpy(out, ((VideoInstance *)h)->status); }
void ClearStatus(void *h) { ((VideoInstance *)h)->status[0] = 0; }
void GetCodecName(void *h, char *out) { strcpy(out, ((VideoInstance *)h)->codec); }
unsigned GetNFrames(void *h) { return ((VideoInstance *)h)->nframes; }
double GetFrameRate(void *h) { return ((VideoInstance *)h)->fps; }
int GetOrientation(void *h) { return 0; }
int GetAutoCrop(void *h) { return 0; }
void SetAutoCrop(void *h, int c) { }

static void size(void *h, unsigned *w, unsigned *ht) {
    *w = ((VideoInstance *)h)->width; *ht = ((VideoInstance *)h)->height;
}
void GetFrameSize(void *h, unsigned *w, unsigned *ht) { size(h, w, ht); }
void GetDataFrameSize(void *h, unsigned *w, unsigned *ht) { size(h, w, ht); }
void GetDisplayedFrameSize(void *h, unsigned *w, unsigned *ht) { size(h, w, ht); }

/* Any frame can be asked for directly, so every frame counts as a key frame. */
unsigned GetNextIFrameNumber(void *h, unsigned frame, int direction) { return frame; }

/* Seconds as text with a point whatever the process locale is. */
static void seconds(double s, char *out) {
    long long us = (long long)(s * 1e6 + (s < 0 ? -0.5 : 0.5));
    sprintf(out, "%s%lld.%06lld", us < 0 ? "-" : "", (us < 0 ? -us : us) / 1000000, (us < 0 ? -us : us) % 1000000);
}

/* Writes frame n as 24-bit BGR rows, each padded to 4 bytes (a 24bpp bitmap's stride). */
void GetFrame(void *h, unsigned frame, unsigned char *pixels, char *frameType) {
    VideoInstance *v = h;
    char cmd[9000], from[32], keep[32];
    unsigned row = v->width * 3, stride = (row + 3) & ~3u, y, first = frame, back = 0;
    size_t size = (size_t)row * v->height;
    unsigned char *buf, *own = NULL;
    int ok = 1;
    if (frame >= v->keptFrom && frame < v->keptFrom + v->keptCount) {
        buf = v->kept + (frame - v->keptFrom) * size;
    } else {
        if (!v->pipe || frame < v->next || frame > v->next + 2 * v->fps) {
            double at;
            if (v->pipe && frame < v->next) {
                back = (unsigned)v->fps < (64u << 20) / size ? (unsigned)v->fps : (64u << 20) / size;
                first = frame > back ? frame - back : 0;
                v->kept = realloc(v->kept, (frame - first + 1) * size);
            }
            at = first / v->fps - 2;
            stop(v);
            seconds(at > 0 ? at : 0, from);
            seconds(v->start + (first - 0.5) / v->fps, keep);
            /* Seeks near the frame, then keeps frames from its time on (timestamps as in the file). */
            snprintf(cmd, sizeof(cmd), "ffmpeg -v error -ss %s -copyts -i %s -vf 'select=gte(t\\,%s)' "
                     "-fps_mode passthrough -f rawvideo -pix_fmt bgr24 - 2>/dev/null",
                     from, v->quoted, keep);
            v->pipe = popen(cmd, "r");
            v->next = first;
        }
        v->keptCount = 0;
        v->keptFrom = first;
        buf = back ? v->kept : (own = malloc(size));
        while (ok && v->pipe && v->next <= frame) {
            ok = fread(buf, 1, size, v->pipe) == size;
            v->next++;
            if (back && ok && v->next <= frame) buf += size;
        }
        ok = ok && v->pipe;
        if (back && ok) v->keptCount = frame - first + 1;
    }
    if (!ok) {
        stop(v);
        snprintf(v->status, sizeof(v->status), "frame %u could not be decoded", frame);
    } else {
        for (y = 0; y < v->height; y++) memcpy(pixels + (size_t)y * stride, buf + (size_t)y * row, row);
    }
    free(own);
    if (frameType) strcpy(frameType, "I");
}
