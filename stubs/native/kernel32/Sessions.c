/* Stand-in for kernel32.dll WTSGetActiveConsoleSessionId and ProcessIdToSessionId (Windows
   only), as Inkjet.Utilities ProcessUtils calls them: every process of this machine runs in the
   one console session 1 (see stubs/native/wtsapi32). */
#include <signal.h>
#include <stdint.h>
#include <sys/types.h>

uint32_t WTSGetActiveConsoleSessionId(void) { return 1; }

int ProcessIdToSessionId(uint32_t pid, uint32_t *session)
{
    if (kill((pid_t)pid, 0) != 0) return 0;
    *session = 1;
    return 1;
}
