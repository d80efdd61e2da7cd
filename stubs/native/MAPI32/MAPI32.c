/*
 * Stand-in for MAPI32.DLL (Simple MAPI, the default mail client): MAPISendMail writes each new
 * message into the outbox folder ($AIO_MAIL_OUTBOX, else ~/Outbox) as <time>-<n>/message.txt
 * (subject, text, attachment list) with copies of the attached files beside it.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

typedef struct {
    uint32_t reserved, flags, position;
    char *pathName, *fileName;
    void *fileType;
} mapi_file_t;

typedef struct {
    uint32_t reserved;
    char *subject, *noteText, *messageType, *dateReceived, *conversationId;
    uint32_t flags;
    void *originator;
    uint32_t recipCount;
    void *recips;
    uint32_t fileCount;
    mapi_file_t *files;
} mapi_message_t;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

int MAPIInitialize(void *init) { return 0; }
void MAPIUninitialize(void) { }

static int copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb"), *out;
    if (!in)
        return 0;
    if (!(out = fopen(to, "wb"))) {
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

uint32_t MAPISendMail(void *session, uintptr_t uiParam, mapi_message_t *message, uint32_t flags, uint32_t reserved)
{
    static int counter;
    char outbox[2048], folder[2304], path[4096];
    const char *env = getenv("AIO_MAIL_OUTBOX");
    if (env && *env)
        snprintf(outbox, sizeof outbox, "%s", env);
    else
        snprintf(outbox, sizeof outbox, "%s/Outbox", getenv("HOME") ? getenv("HOME") : ".");
    mkdir(outbox, 0755);
    snprintf(folder, sizeof folder, "%s/%ld-%d", outbox, (long)time(NULL), ++counter);
    if (mkdir(folder, 0755) != 0)
        return MAPI_E_FAILURE;

    snprintf(path, sizeof path, "%s/message.txt", folder);
    FILE *f = fopen(path, "w");
    if (!f)
        return MAPI_E_FAILURE;
    fprintf(f, "Subject: %s\n", message->subject ? message->subject : "");
    for (uint32_t i = 0; i < message->fileCount; i++) {
        const char *from = message->files[i].pathName;
        const char *name = message->files[i].fileName ? message->files[i].fileName : strrchr(from, '/');
        snprintf(path, sizeof path, "%s/%s", folder, name && *name == '/' ? name + 1 : name);
        if (!copy_file(from, path)) {
            fclose(f);
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        }
        fprintf(f, "Attachment: %s\n", path);
    }
    fprintf(f, "\n%s\n", message->noteText ? message->noteText : "");
    fclose(f);
    printf("MAPI32: message with %u attachment(s) in %s\n", message->fileCount, folder);
    fflush(stdout);
    return SUCCESS_SUCCESS;
}
