/*
 * Stand-in for the Windows user32/kernel32 focus calls that
 * TORVIDEXSharePointPluginSPPlugin/src/BringToFrontAndActivate.cs imports.
 * Linux has no Win32 windows to attach input to or bring forward, and Mono's
 * Windows Forms activates its own forms, so each call does nothing and reports
 * success. SPPlugin.dll.config maps user32.dll/User32.dll/kernel32.dll here.
 * Built by SPPlugin.csproj with gcc into libuser32stub.so beside SPPlugin.dll.
 */
#include <stdint.h>

/* Thread id of the window's thread: none here. */
int GetWindowThreadProcessId(void *hWnd, void *processId) { return 0; }

/* Foreground window handle: none here. */
void *GetForegroundWindow(void) { return 0; }

/* Attaching input of one thread to another: nothing to attach. */
int AttachThreadInput(int idAttach, int idAttachTo, int fAttach) { return 1; }

/* Bringing a window to the foreground: the window manager decides. */
int SetForegroundWindow(void *hWnd) { return 1; }

/* Id of the calling thread: not used beyond being passed back to AttachThreadInput. */
int GetCurrentThreadId(void) { return 0; }
