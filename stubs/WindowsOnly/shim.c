/* Stand-in of the few user32.dll and gdi32.dll functions the library calls (DPI, window handles):
   there is no Windows here, so the screen reports the standard 96 dots per inch and no windows. */
#include <stdint.h>

intptr_t GetDC( intptr_t hWnd ) { return 1; }

int ReleaseDC( intptr_t hWnd, intptr_t hDC ) { return 1; }

/* LOGPIXELSX (88) and LOGPIXELSY (90) */
int GetDeviceCaps( intptr_t hdc, int nIndex ) { return ( nIndex == 88 || nIndex == 90 ) ? 96 : 0; }

intptr_t GetDesktopWindow( void ) { return 0; }

int SetForegroundWindow( intptr_t hWnd ) { return 0; }
