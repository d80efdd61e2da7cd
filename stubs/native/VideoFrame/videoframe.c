/* Stand-in for VideoFrame.dll (the FFmpeg-based frame reader of 032 VideoFrameInvoke): hands
 * on to the ffprobe/ffmpeg programs of the Debian package ffmpeg, reading the video file given.
 * Only the entry points the playback and grab paths reach. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef struct {
    char path[4096];
    char quoted[8300];
    char codec[128];
    char status[256];
    unsigned width, height, nframes;
    double fps;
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
             "stream=codec_name,width,height,r_frame_rate,nb_read_packets -of default=nw=1 %s 2>/dev/null", v->quoted);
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
    }
    pclose(p);
    if (!v->width || !v->height || !v->nframes || v->fps <= 0) { free(v); return NULL; }
    return v;
}

void CloseInstance(void *h) { free(h); }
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

/* Every frame is decoded on its own, so every frame is a key frame. */
unsigned GetNextIFrameNumber(void *h, unsigned frame, int direction) { return frame; }

/* Writes frame n as 24-bit BGR rows, each padded to 4 bytes (a 24bpp bitmap's stride). */
void GetFrame(void *h, unsigned frame, unsigned char *pixels, char *frameType) {
    VideoInstance *v = h;
    char cmd[9000];
    unsigned row = v->width * 3, stride = (row + 3) & ~3u, y;
    unsigned char *buf = malloc((size_t)row * v->height);
    size_t got;
    FILE *p;
    snprintf(cmd, sizeof(cmd), "ffmpeg -v error -i %s -vf 'select=eq(n\\,%u)' -frames:v 1 -f rawvideo -pix_fmt bgr24 - 2>/dev/null",
             v->quoted, frame);
    p = popen(cmd, "r");
    got = p ? fread(buf, 1, (size_t)row * v->height, p) : 0;
    if (p) pclose(p);
    if (got != (size_t)row * v->height) {
        snprintf(v->status, sizeof(v->status), "frame %u could not be decoded", frame);
    } else {
        for (y = 0; y < v->height; y++) memcpy(pixels + (size_t)y * stride, buf + (size_t)y * row, row);
    }
    free(buf);
    if (frameType) strcpy(frameType, "I");
}
