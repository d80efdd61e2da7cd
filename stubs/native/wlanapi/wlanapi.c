/* Stand-in for: the WLAN API (wlanapi.dll) that the printer-not-found troubleshooting asks for
 * this computer's Wi-Fi interfaces and the network each is connected to. This machine has the
 * service but no wireless interface: the interface list is empty. */
#include <stdint.h>
#include <stdlib.h>

#define ERROR_NOT_FOUND 1168

uint32_t WlanOpenHandle(uint32_t version, void *reserved, uint32_t *negotiated, void **handle) {
    (void)version; (void)reserved;
    *negotiated = 2;
    *handle = (void *)1;
    return 0;
}

uint32_t WlanCloseHandle(void *handle, void *reserved) { (void)handle; (void)reserved; return 0; }

uint32_t WlanEnumInterfaces(void *handle, void *reserved, void **list) {
    (void)handle; (void)reserved;
    uint32_t *l = calloc(2, sizeof(uint32_t)); /* dwNumberOfItems = 0, dwIndex = 0 */
    *list = l;
    return 0;
}

uint32_t WlanQueryInterface(void *handle, void *guid, int opcode, void *reserved, uint32_t *size, void **data, void *type) {
    (void)handle; (void)guid; (void)opcode; (void)reserved; (void)type;
    *size = 0;
    *data = NULL;
    return ERROR_NOT_FOUND;
}

void WlanFreeMemory(void *memory) { free(memory); }
