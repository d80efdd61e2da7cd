/* Stand-in for the advapi32.dll token and process-creation calls (Windows) that
   Inkjet.Utilities ProcessUtils makes from a service to start a program for the signed-in user.
   Tokens and process handles are laid out like the kernel32 stand-in's handles
   ({kind, fd = -1, ...}); process handles are heap handles its CloseHandle frees, tokens sit at
   addresses ending in their uid (see stubs/native/token.h). CreateProcessAsUser splits the command
   line as Windows does, runs a .NET program (an "MZ" file) under mono, sets the environment
   block and the token's user, and reports the process id. */
#define _GNU_SOURCE
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <fcntl.h>
#include <sys/wait.h>

typedef uint16_t WCHAR;
typedef struct token { int kind; int fd; int writable; uid_t uid; gid_t gid; } token_t;
typedef struct { void *hProcess; void *hThread; uint32_t dwProcessId; uint32_t dwThreadId; } process_information_t;

#define TOKEN_KIND 3
#define PROCESS_KIND 4
#define CREATE_UNICODE_ENVIRONMENT 0x400
#include "../token.h"

static token_t *new_handle(int kind, uid_t uid, gid_t gid)
{
    token_t *t = calloc(1, sizeof *t);
    t->kind = kind; t->fd = -1; t->uid = uid; t->gid = gid;
    return t;
}

int DuplicateTokenEx(void *existing, uint32_t access, void *attributes, int impersonation, int type, void **dup)
{
    token_t *t = existing;
    if (!t || t->kind != TOKEN_KIND) return 0;
    *dup = new_token(t->uid, t->gid);
    return 1;
}

/* The process handle of System.Diagnostics.Process is the process id under Mono. */
int OpenProcessToken(void *process, uint32_t access, void **token)
{
    pid_t pid = (pid_t)(intptr_t)process;
    if (pid <= 0 || kill(pid, 0) != 0) return 0;
    *token = new_token(getuid(), getgid());
    return 1;
}

int ImpersonateLoggedOnUser(void *token)
{
    token_t *t = token;
    return t && t->kind == TOKEN_KIND && (t->uid == geteuid() || seteuid(t->uid) == 0);
}

int RevertToSelf(void) { return geteuid() == getuid() || seteuid(getuid()) == 0; }

/* CommandLineToArgv rules: whitespace separates, quotes group, 2n backslashes before a quote
   give n backslashes, 2n+1 give n and a literal quote. */
static char **split(const char *cmd)
{
    size_t cap = 8, n = 0;
    char **argv = malloc(cap * sizeof *argv);
    const char *p = cmd;
    while (*p) {
        while (*p == ' ' || *p == '\t') p++;
        if (!*p) break;
        char *arg = malloc(strlen(p) + 1), *o = arg;
        int quoted = 0;
        while (*p && (quoted || (*p != ' ' && *p != '\t'))) {
            if (*p == '\\') {
                size_t k = 0;
                while (p[k] == '\\') k++;
                if (p[k] == '"') {
                    for (size_t i = 0; i < k / 2; i++) *o++ = '\\';
                    if (k % 2) { *o++ = '"'; p += k + 1; } else p += k;
                } else {
                    for (size_t i = 0; i < k; i++) *o++ = '\\';
                    p += k;
                }
            } else if (*p == '"') {
                quoted = !quoted; p++;
            } else *o++ = *p++;
        }
        *o = 0;
        if (n + 2 > cap) { cap *= 2; argv = realloc(argv, cap * sizeof *argv); }
        argv[n++] = arg;
    }
    argv[n] = NULL;
    return argv;
}

static char **environment(const WCHAR *block)
{
    size_t n = 0, cap = 16;
    char **env = malloc(cap * sizeof *env);
    while (block && *block) {
        size_t len = 0;
        while (block[len]) len++;
        char *s = malloc(len * 3 + 1), *o = s;
        for (size_t i = 0; i < len; i++) {
            uint32_t c = block[i];
            if (c < 0x80) *o++ = (char)c;
            else if (c < 0x800) { *o++ = 0xC0 | (c >> 6); *o++ = 0x80 | (c & 0x3F); }
            else { *o++ = 0xE0 | (c >> 12); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        }
        *o = 0;
        if (n + 2 > cap) { cap *= 2; env = realloc(env, cap * sizeof *env); }
        env[n++] = s;
        block += len + 1;
    }
    env[n] = NULL;
    return env;
}

static int is_pe(const char *path)
{
    char mz[2] = { 0, 0 };
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    size_t got = fread(mz, 1, 2, f);
    fclose(f);
    return got == 2 && mz[0] == 'M' && mz[1] == 'Z';
}

int CreateProcessAsUserA(void *token, const char *application, char *commandLine, void *processAttributes,
                         void *threadAttributes, int inherit, uint32_t flags, void *env, const char *directory,
                         void *startupInfo, process_information_t *info)
{
    token_t *t = token;
    char **argv = split(commandLine ? commandLine : (application ? application : ""));
    char **envp = (env && (flags & CREATE_UNICODE_ENVIRONMENT)) ? environment(env) : NULL;
    if (!t || t->kind != TOKEN_KIND || !argv[0]) return 0;
    if (is_pe(argv[0])) {
        size_t n = 0;
        while (argv[n]) n++;
        argv = realloc(argv, (n + 2) * sizeof *argv);
        memmove(argv + 1, argv, (n + 1) * sizeof *argv);
        argv[0] = "mono";
    }
    /* Started through an intermediate child that exits at once, so the program is not left a
       zombie of this process; the pipe brings back its process id. */
    int fds[2];
    pid_t pid = -1, child;
    if (pipe2(fds, O_CLOEXEC) != 0) return 0;
    child = fork();
    if (child < 0) { close(fds[0]); close(fds[1]); return 0; }
    if (child == 0) {
        pid_t grandchild = fork();
        if (grandchild == 0) {
            setsid();
            if (directory && *directory && chdir(directory) != 0) _exit(127);
            if (t->uid != geteuid() && (setgid(t->gid) != 0 || setuid(t->uid) != 0)) _exit(126);
            if (envp) execvpe(argv[0], argv, envp); else execvp(argv[0], argv);
            _exit(127);
        }
        if (write(fds[1], &grandchild, sizeof grandchild) != sizeof grandchild) _exit(1);
        _exit(grandchild > 0 ? 0 : 1);
    }
    close(fds[1]);
    if (read(fds[0], &pid, sizeof pid) != sizeof pid) pid = -1;
    close(fds[0]);
    waitpid(child, NULL, 0);
    if (pid <= 0) return 0;
    info->hProcess = new_handle(PROCESS_KIND, t->uid, t->gid);
    info->hThread = new_handle(PROCESS_KIND, t->uid, t->gid);
    info->dwProcessId = (uint32_t)pid;
    info->dwThreadId = (uint32_t)pid;
    return 1;
}

int CreateProcessAsUser(void *token, const char *application, char *commandLine, void *processAttributes,
                        void *threadAttributes, int inherit, uint32_t flags, void *env, const char *directory,
                        void *startupInfo, process_information_t *info)
{
    return CreateProcessAsUserA(token, application, commandLine, processAttributes, threadAttributes, inherit,
                                flags, env, directory, startupInfo, info);
}
