/* Stand-in for wtsapi32.dll (Windows terminal services), as Inkjet.Utilities ProcessUtils and
   TerminalServices call it from a service to reach the signed-in user. Here the user who runs
   the program is that user, in the one session 1 ("Console"). A token is laid out like the kernel32
   stand-in's handles ({kind, fd = -1, ...}) at an address ending in the user's uid (see
   stubs/native/token.h); it carries the uid (see stubs/native/advapi32 for the token functions). */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

typedef struct token { int kind; int fd; int writable; uid_t uid; gid_t gid; } token_t;

#define TOKEN_KIND 3
#define CONSOLE_SESSION 1
#include "../token.h"

int WTSQueryUserToken(uint32_t session, void **token)
{
    if (session != CONSOLE_SESSION || !token) return 0;
    *token = new_token(getuid(), getgid());
    return 1;
}

/* WTS_SESSION_INFOA { DWORD SessionId; LPSTR pWinStationName; WTS_CONNECTSTATE_CLASS State; }.
   Placed below 2 GB: ProcessUtils walks the array through an int. */
typedef struct { uint32_t SessionId; char *pWinStationName; int32_t State; } session_info_t;

int WTSEnumerateSessionsA(void *server, uint32_t reserved, uint32_t version, void **info, uint32_t *count)
{
    static const char name[] = "Console";
    size_t size = sizeof(session_info_t) + sizeof name;
    session_info_t *s;
    if (reserved != 0 || version != 1) return 0;
    s = MAP_FAILED;
    for (uintptr_t at = 0x10000000; s == MAP_FAILED && at < 0x7ff00000; at += 0x100000) {
        s = mmap((void *)at, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
    }
    if (s == MAP_FAILED) return 0;
    s->SessionId = CONSOLE_SESSION;
    s->pWinStationName = (char *)(s + 1);
    memcpy(s->pWinStationName, name, sizeof name);
    s->State = 0; /* WTSActive */
    *info = s;
    *count = 1;
    return 1;
}

int WTSEnumerateSessions(void *server, uint32_t reserved, uint32_t version, void **info, uint32_t *count)
{
    return WTSEnumerateSessionsA(server, reserved, version, info, count);
}

void WTSFreeMemory(void *memory)
{
    if (memory) munmap(memory, sizeof(session_info_t) + 8);
}
