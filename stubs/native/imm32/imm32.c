/*
 * Stand-in for Imm32.dll, the Windows input-method manager, as 015's text boxes use it to switch
 * the input method off while the user types on the picture: no input method runs here, so a
 * window has no input context and associating one changes nothing.
 */
#include <stddef.h>

void *ImmGetContext(void *hwnd) { (void)hwnd; return NULL; }
void *ImmAssociateContext(void *hwnd, void *himc) { (void)hwnd; (void)himc; return NULL; }
