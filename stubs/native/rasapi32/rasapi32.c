/* Stand-in for: the Remote Access Service API (rasapi32.dll) that the printer-not-found
 * troubleshooting asks whether a VPN connection is up. This machine has no remote access
 * connections: the list is always empty. */
#include <stdint.h>

int RasEnumConnectionsA(void *connections, int *size, int *count) {
    (void)connections; (void)size;
    *count = 0;
    return 0;
}

#define ERROR_INVALID_HANDLE 6
uint32_t RasGetConnectStatus(void *conn, void *status) { (void)conn; (void)status; return ERROR_INVALID_HANDLE; }
uint32_t RasGetConnectStatusA(void *conn, void *status) { return RasGetConnectStatus(conn, status); }
uint32_t RasGetConnectStatusW(void *conn, void *status) { return RasGetConnectStatus(conn, status); }
