/* Stand-in for Windows' user32.dll on X11: only the six functions that Form1 calls. */
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/extensions/record.h>
#include <X11/extensions/XRes.h>
#include <pthread.h>
#include <stdint.h>

typedef intptr_t (*HookProc)(int, intptr_t, uint32_t *);

static Display *display, *control, *data;
static XRecordContext context;
static HookProc hookProc;
static pthread_t thread;

static void onEvent(XPointer closure, XRecordInterceptData *d)
{
    if (d->category == XRecordFromServer)
    {
        KeySym sym = XkbKeycodeToKeysym(control, d->data[1], 0, 0);
        uint32_t hook[6] = { sym == XK_Print ? 0x2C : sym >= XK_F1 && sym <= XK_F12 ? 0x70 + sym - XK_F1 : 0, d->data[1] };
        hookProc(0, d->data[0] == KeyPress ? 0x100 : 0x101, hook); /* WM_KEYDOWN, WM_KEYUP; KBDLLHOOKSTRUCT */
    }
    XRecordFreeData(d);
}

static void *run(void *unused)
{
    XRecordEnableContext(data, context, onEvent, NULL);
    return NULL;
}

void *SetWindowsHookEx(int id, HookProc proc, void *module, uint32_t threadId)
{
    XRecordClientSpec clients = XRecordAllClients;
    XRecordRange *range = XRecordAllocRange();
    XInitThreads();
    hookProc = proc;
    control = XOpenDisplay(NULL);
    data = XOpenDisplay(NULL);
    range->device_events.first = KeyPress;
    range->device_events.last = KeyRelease;
    context = XRecordCreateContext(control, 0, &clients, 1, &range, 1);
    XSync(control, False);
    pthread_create(&thread, NULL, run, NULL);
    return &context;
}

int UnhookWindowsHookEx(void *hook)
{
    XRecordDisableContext(control, context);
    XSync(control, False);
    return !pthread_join(thread, NULL);
}

intptr_t CallNextHookEx(void *hook, int code, intptr_t wParam, void *lParam)
{
    return 0;
}

Window GetForegroundWindow(void)
{
    Window w;
    int revert;
    if (!display)
        display = XOpenDisplay(NULL);
    XGetInputFocus(display, &w, &revert);
    return w == None || w == PointerRoot ? DefaultRootWindow(display) : w;
}

int GetWindowRect(Window w, int32_t *r) /* RECT */
{
    XWindowAttributes a;
    Window child;
    if (!XGetWindowAttributes(display, w, &a))
        return 0;
    XTranslateCoordinates(display, w, a.root, 0, 0, r, r + 1, &child);
    r[2] = r[0] + a.width;
    r[3] = r[1] + a.height;
    return 1;
}

uint32_t GetWindowThreadProcessId(Window w, uint32_t *pid)
{
    XResClientIdSpec spec = { w, XRES_CLIENT_ID_PID_MASK };
    XResClientIdValue *ids = NULL;
    long n = 0;
    *pid = 0;
    XResQueryClientIds(display, 1, &spec, &n, &ids);
    if (n > 0)
        *pid = XResGetClientPid(ids);
    XResClientIdsDestroy(n, ids);
    return *pid;
}
