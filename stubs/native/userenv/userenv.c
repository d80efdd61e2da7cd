/* Stand-in for userenv.dll (Windows), as Inkjet.Utilities ProcessUtils calls it for a user's
   token (see stubs/native/wtsapi32): the environment block (UTF-16 "NAME=value\0...\0") holds
   this process's environment (when inherited) with HOME, USER, LOGNAME and USERPROFILE of the
   token's user. */
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

extern char **environ;
typedef uint16_t WCHAR;
typedef struct token { int kind; int fd; int writable; uid_t uid; gid_t gid; } token_t;

static size_t append(WCHAR **block, size_t used, size_t *cap, const char *s)
{
    size_t n = strlen(s);
    if (used + n + 2 > *cap) { *cap = (used + n + 2) * 2; *block = realloc(*block, *cap * sizeof(WCHAR)); }
    for (size_t i = 0; i < n; i++) (*block)[used++] = (unsigned char)s[i];
    (*block)[used++] = 0;
    return used;
}

static int is_user_var(const char *e)
{
    return !strncmp(e, "HOME=", 5) || !strncmp(e, "USER=", 5) || !strncmp(e, "LOGNAME=", 8) || !strncmp(e, "USERPROFILE=", 12);
}

int CreateEnvironmentBlock(WCHAR **env, void *token, int inherit)
{
    token_t *t = token;
    struct passwd *pw = getpwuid(t ? t->uid : getuid());
    size_t cap = 256, used = 0;
    char line[4096];
    WCHAR *block = malloc(cap * sizeof(WCHAR));
    if (!pw) { free(block); return 0; }
    if (inherit) for (char **e = environ; e && *e; e++) if (!is_user_var(*e)) used = append(&block, used, &cap, *e);
    snprintf(line, sizeof line, "HOME=%s", pw->pw_dir); used = append(&block, used, &cap, line);
    snprintf(line, sizeof line, "USERPROFILE=%s", pw->pw_dir); used = append(&block, used, &cap, line);
    snprintf(line, sizeof line, "USER=%s", pw->pw_name); used = append(&block, used, &cap, line);
    snprintf(line, sizeof line, "LOGNAME=%s", pw->pw_name); used = append(&block, used, &cap, line);
    block = realloc(block, (used + 1) * sizeof(WCHAR));
    block[used] = 0;
    *env = block;
    return 1;
}

int DestroyEnvironmentBlock(WCHAR *env) { free(env); return 1; }
