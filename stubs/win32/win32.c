/*
 * Win32 stand-in (not Windows): the few user32, advapi32 and kernel32 functions that ElsaNo's
 * SingleInstance and ExitWindows call, for Mono on Linux. Built as libuser32.so, with
 * libadvapi32.so and libkernel32.so naming the same library (see Makefile and ElsaNo.dll.config).
 *
 * Windows are the X11 windows under the current DISPLAY: Mono's Windows Forms names each form's
 * X11 window with the form's Text, so FindWindow finds a form by its title. IsIconic,
 * ShowWindowAsync and SetForegroundWindow act on such a window through Xlib.
 * The token calls succeed without doing anything. ExitWindowsEx does not end the session: it
 * records the flags it was asked for, prints them on standard error, and
 * StandInLastExitWindowsFlags gives them back (-1 before any call).
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ICONIC_STATE 3

static Display *display(void)
{
    static Display *d;
    if (!d) d = XOpenDisplay(NULL);
    return d;
}

/* X errors (a window gone meanwhile, focus on an unmapped window) make the call fail instead of
   ending the process through Xlib's default handler; Mono's own handler is put back afterwards. */
static int failed;
static int note_error(Display *d, XErrorEvent *e) { (void)d; (void)e; failed = 1; return 0; }
static XErrorHandler begin(void) { failed = 0; return XSetErrorHandler(note_error); }
static int end(Display *d, XErrorHandler previous) { XSync(d, False); XSetErrorHandler(previous); return !failed; }

static Window find_by_title(Display *d, Window w, const char *title)
{
    char *name = NULL;
    if (XFetchName(d, w, &name) && name)
    {
        int same = strcmp(name, title) == 0;
        XFree(name);
        if (same) return w;
    }
    Window root, parent, *children = NULL, found = 0;
    unsigned int count;
    if (!XQueryTree(d, w, &root, &parent, &children, &count)) return 0;
    for (unsigned int i = 0; i < count && !found; i++) found = find_by_title(d, children[i], title);
    if (children) XFree(children);
    return found;
}

/* The class name is not compared: X windows carry none in the Win32 sense. */
void *FindWindow(const char *className, const char *windowName)
{
    (void)className;
    Display *d = display();
    if (!d || !windowName) return NULL;
    XErrorHandler previous = begin();
    Window w = find_by_title(d, DefaultRootWindow(d), windowName);
    end(d, previous);
    return (void *)(uintptr_t)w;
}

/* Iconic as ICCCM's WM_STATE says, which the window manager sets. */
int IsIconic(void *hWnd)
{
    Display *d = display();
    if (!d || !hWnd) return 0;
    Atom wmState = XInternAtom(d, "WM_STATE", False), type;
    int format;
    unsigned long items, after;
    unsigned char *data = NULL;
    XErrorHandler previous = begin();
    XGetWindowProperty(d, (Window)(uintptr_t)hWnd, wmState, 0, 2, False, wmState, &type, &format, &items, &after, &data);
    int ok = end(d, previous);
    int iconic = ok && data && items > 0 && ((long *)data)[0] == ICONIC_STATE;
    if (data) XFree(data);
    return iconic;
}

/* SingleInstance asks only for SW_RESTORE: map the window (the window manager then restores an
   iconic one) and raise it. */
int ShowWindowAsync(void *hWnd, int nCmdShow)
{
    (void)nCmdShow;
    Display *d = display();
    if (!d || !hWnd) return 0;
    XErrorHandler previous = begin();
    XMapRaised(d, (Window)(uintptr_t)hWnd);
    return end(d, previous);
}

int SetForegroundWindow(void *hWnd)
{
    Display *d = display();
    if (!d || !hWnd) return 0;
    Window w = (Window)(uintptr_t)hWnd;
    XErrorHandler previous = begin();
    XRaiseWindow(d, w);
    XSetInputFocus(d, w, RevertToParent, CurrentTime);
    return end(d, previous);
}

void *GetCurrentProcess(void)
{
    return (void *)(intptr_t)-1; /* the pseudo-handle of the calling process */
}

int OpenProcessToken(void *process, int access, void **token)
{
    (void)process; (void)access;
    *token = (void *)(intptr_t)4;
    return 1;
}

int LookupPrivilegeValue(const char *system, const char *name, int64_t *luid)
{
    (void)system;
    *luid = strcmp(name, "SeShutdownPrivilege") == 0 ? 19 : 0;
    return *luid != 0;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, int length, void *previousState, void *returnLength)
{
    (void)token; (void)disableAll; (void)newState; (void)length; (void)previousState; (void)returnLength;
    return 1;
}

static int lastExitFlags = -1;

int ExitWindowsEx(int flags, int reason)
{
    lastExitFlags = flags;
    fprintf(stderr, "win32 stand-in: ExitWindowsEx(0x%02X, %d) recorded; the session is not ended\n", flags, reason);
    return 1;
}

int StandInLastExitWindowsFlags(void)
{
    return lastExitFlags;
}
