/*
 * Stand-in for user32.dll: Windows, its windows, shell tray and input hooks, is a host missing
 * here. Only the entry points the code calls. The program's own windows are Mono's on X11, which
 * take no Win32 messages; the pointer is the X display's.
 * Strings come as Mono passes them on Linux: UTF-8 for the default and CharSet.Auto, UTF-16 for
 * LPWStr.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>

typedef int32_t BOOL;
typedef struct { int32_t left, top, right, bottom; } RECT;

/* Moves the pointer of the X display named by DISPLAY; FALSE without one. */
BOOL SetCursorPos(int x, int y)
{
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
    if (!x11)
        return 0;
    void *(*openDisplay)(const char *) = dlsym(x11, "XOpenDisplay");
    unsigned long (*defaultRootWindow)(void *) = dlsym(x11, "XDefaultRootWindow");
    int (*warpPointer)(void *, unsigned long, unsigned long, int, int, unsigned, unsigned, int, int) =
        dlsym(x11, "XWarpPointer");
    int (*closeDisplay)(void *) = dlsym(x11, "XCloseDisplay");
    void *display = openDisplay(NULL);
    if (display) {
        warpPointer(display, 0, defaultRootWindow(display), 0, 0, 0, 0, x, y);
        closeDisplay(display); /* flushes the request */
    }
    dlclose(x11);
    return display != NULL;
}

/* No window of a Windows class exists here. */
void *FindWindow(const char *className, const char *windowName)
{
    return NULL;
}

void *FindWindowEx(void *parent, void *childAfter, const char *className, const char *windowName)
{
    return NULL;
}

/* No Windows window exists (FindWindow finds none), so it belongs to no thread or process. */
uint32_t GetWindowThreadProcessId(void *hWnd, uint32_t *processId)
{
    if (processId)
        *processId = 0;
    return 0;
}

/* Mono's Process.MainWindowHandle is 0; no Windows window exists to bring to the front. */
BOOL SetForegroundWindow(void *hWnd)
{
    return 0;
}

/* No Windows window (the shell tray among them) exists, so none has a rectangle. */
BOOL GetWindowRect(void *hWnd, RECT *rect)
{
    return 0;
}

/* Mono's controls take no Win32 messages (EM_SETCUEBANNER among them): nothing is set, 0. */
int SendMessage(void *hWnd, int msg, intptr_t wParam, const uint16_t *lParam)
{
    return 0;
}

#define SPI_GETSCREENREADER 0x0046

/* SPI_GETSCREENREADER: no screen reader runs here. Other actions are not supported. */
BOOL SystemParametersInfo(uint32_t action, uint32_t uiParam, void *pvParam, uint32_t winIni)
{
    if (action != SPI_GETSCREENREADER)
        return 0;
    *(BOOL *)pvParam = 0;
    return 1;
}

/* No keyboard events reach a hook here: the hook is recorded and never called. The program keeps
   it for its whole run (it never unhooks). */
typedef struct { int id; void *proc; } Hook;

void *SetWindowsHookEx(int idHook, void *proc, void *module, uint32_t threadId)
{
    Hook *hook = malloc(sizeof(Hook));
    hook->id = idHook;
    hook->proc = proc;
    return hook;
}

/* There is no next hook. */
intptr_t CallNextHookEx(void *hook, int code, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}
