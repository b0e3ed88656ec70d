/*
 * Stand-in for the Windows functions that the program imports from user32.dll and kernel32.dll,
 * and for the Windows shell that opens a URL in the browser, on X11 under Mono.
 * Built as libuser32.so: Mono finds it on LD_LIBRARY_PATH for user32, and it must be loaded with
 * LD_PRELOAD for kernel32 (GlobalAddAtom, GlobalDeleteAtom) and for the shell (access, stat and
 * execve of a path that holds "://" run xdg-open with that URL).
 * A hot key is an XGrabKey on the root window, on a display connection of its own, so that a key
 * that another connection holds is refused; a thread posts WM_HOTKEY to the window when it is
 * pressed, as Mono's X11 driver takes a posted message (a _SWF_PostMessageAtom client message).
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define WM_HOTKEY 0x0312
#define MOD_ALT 1
#define MOD_CONTROL 2
#define MOD_SHIFT 4
#define MOD_WIN 8
#define VK_F1 0x70
#define VK_F24 0x87
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define ERROR_HOTKEY_NOT_REGISTERED 1419
#define MAX_HOTKEYS 16
#define MAX_ATOMS 64
#define FIRST_ATOM 0xC000

typedef struct { int left, top, right, bottom; } RECT;

struct hotkey {
    int used, hwnd, id;
    unsigned int modifiers, vk, state;
    KeyCode keycode;
    Display *display;
    pthread_t thread;
    volatile int stop;
};

static struct hotkey hotkeys[MAX_HOTKEYS];
static struct { char name[256]; int references; } atoms[MAX_ATOMS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *query_display, *trapped_display;
static int trapped_error;
static XErrorHandler previous_handler;

/* The lock keys do not change a hot key: it is grabbed with and without them. */
static const unsigned int lock_masks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static int trap_error(Display *display, XErrorEvent *event)
{
    if (display == trapped_display) {
        trapped_error = event->error_code;
        return 0;
    }
    return previous_handler ? previous_handler(display, event) : 0;
}

/* Errors of the display's requests until end_trap are kept, not fatal; returns the error code. */
static void begin_trap(Display *display)
{
    XSync(display, False);
    trapped_display = display;
    trapped_error = 0;
    previous_handler = XSetErrorHandler(trap_error);
}

static int end_trap(Display *display)
{
    XSync(display, False);
    XSetErrorHandler(previous_handler);
    trapped_display = NULL;
    return trapped_error;
}

static void *watch_hotkey(void *argument)
{
    struct hotkey *key = argument;
    Atom post_message = XInternAtom(key->display, "_SWF_PostMessageAtom", False);
    struct pollfd connection = { ConnectionNumber(key->display), POLLIN, 0 };
    while (!key->stop) {
        while (XPending(key->display)) {
            XEvent event, message;
            XNextEvent(key->display, &event);
            if (event.type != KeyPress) continue;
            memset(&message, 0, sizeof message);
            message.xclient.type = ClientMessage;
            message.xclient.window = key->hwnd;
            message.xclient.message_type = post_message;
            message.xclient.format = 32;
            message.xclient.data.l[0] = key->hwnd;
            message.xclient.data.l[1] = WM_HOTKEY;
            message.xclient.data.l[2] = key->id;
            message.xclient.data.l[3] = key->modifiers | (key->vk << 16);
            XSendEvent(key->display, key->hwnd, False, 0, &message);
            XFlush(key->display);
        }
        poll(&connection, 1, 100);
    }
    return NULL;
}

int RegisterHotKey(int hwnd, int id, unsigned int modifiers, unsigned int vk)
{
    struct hotkey *key = NULL;
    Display *display;
    size_t i;
    int error;

    if (vk < VK_F1 || vk > VK_F24) { errno = ERROR_INVALID_PARAMETER; return 0; }
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS && !key; i++)
        if (!hotkeys[i].used) key = &hotkeys[i];
    display = key ? XOpenDisplay(NULL) : NULL;
    if (!display) { pthread_mutex_unlock(&lock); errno = ERROR_INVALID_HANDLE; return 0; }

    key->hwnd = hwnd;
    key->id = id;
    key->modifiers = modifiers;
    key->vk = vk;
    key->state = (modifiers & MOD_ALT ? Mod1Mask : 0) | (modifiers & MOD_CONTROL ? ControlMask : 0) |
                 (modifiers & MOD_SHIFT ? ShiftMask : 0) | (modifiers & MOD_WIN ? Mod4Mask : 0);
    key->keycode = XKeysymToKeycode(display, XK_F1 + (vk - VK_F1));
    begin_trap(display);
    for (i = 0; i < sizeof lock_masks / sizeof lock_masks[0]; i++)
        XGrabKey(display, key->keycode, key->state | lock_masks[i], DefaultRootWindow(display), False,
                 GrabModeAsync, GrabModeAsync);
    error = end_trap(display);
    if (error) {
        XCloseDisplay(display);
        pthread_mutex_unlock(&lock);
        errno = error == BadAccess ? ERROR_HOTKEY_ALREADY_REGISTERED : ERROR_INVALID_PARAMETER;
        return 0;
    }

    key->display = display;
    key->stop = 0;
    key->used = 1;
    pthread_create(&key->thread, NULL, watch_hotkey, key);
    pthread_mutex_unlock(&lock);
    return 1;
}

int UnregisterHotKey(int hwnd, int id)
{
    size_t i, m;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        struct hotkey *key = &hotkeys[i];
        if (!key->used || key->hwnd != hwnd || key->id != id) continue;
        key->stop = 1;
        pthread_join(key->thread, NULL);
        for (m = 0; m < sizeof lock_masks / sizeof lock_masks[0]; m++)
            XUngrabKey(key->display, key->keycode, key->state | lock_masks[m], DefaultRootWindow(key->display));
        XCloseDisplay(key->display);
        key->used = 0;
        pthread_mutex_unlock(&lock);
        return 1;
    }
    pthread_mutex_unlock(&lock);
    errno = ERROR_HOTKEY_NOT_REGISTERED;
    return 0;
}

/* Atoms are kept by name, without case, with a reference count, as Windows keeps them. */
uint16_t GlobalAddAtom(const uint16_t *text)
{
    char name[256];
    size_t i, length = 0;
    int free_atom = -1;

    while (text[length] && length < sizeof name - 1) { name[length] = (char)text[length]; length++; }
    name[length] = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_ATOMS; i++) {
        if (atoms[i].references && strcasecmp(atoms[i].name, name) == 0) {
            atoms[i].references++;
            pthread_mutex_unlock(&lock);
            return FIRST_ATOM + i;
        }
        if (!atoms[i].references && free_atom < 0) free_atom = i;
    }
    if (free_atom < 0) { pthread_mutex_unlock(&lock); errno = ERROR_INVALID_PARAMETER; return 0; }
    strcpy(atoms[free_atom].name, name);
    atoms[free_atom].references = 1;
    pthread_mutex_unlock(&lock);
    return FIRST_ATOM + free_atom;
}

uint16_t GlobalDeleteAtom(uint16_t atom)
{
    int i = atom - FIRST_ATOM;
    if (i < 0 || i >= MAX_ATOMS || !atoms[i].references) { errno = ERROR_INVALID_HANDLE; return atom; }
    pthread_mutex_lock(&lock);
    atoms[i].references--;
    pthread_mutex_unlock(&lock);
    return 0;
}

static Display *open_query_display(void)
{
    if (!query_display) query_display = XOpenDisplay(NULL);
    return query_display;
}

void *GetForegroundWindow(void)
{
    Window focus = None;
    int revert;
    Display *display;
    pthread_mutex_lock(&lock);
    display = open_query_display();
    if (display) {
        XGetInputFocus(display, &focus, &revert);
        if (focus == None || focus == PointerRoot) focus = DefaultRootWindow(display);
    }
    pthread_mutex_unlock(&lock);
    return (void *)(uintptr_t)focus;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
    XWindowAttributes attributes;
    Window child;
    int x = 0, y = 0, error;
    Display *display;
    pthread_mutex_lock(&lock);
    display = open_query_display();
    if (!display) { pthread_mutex_unlock(&lock); errno = ERROR_INVALID_HANDLE; return 0; }
    begin_trap(display);
    XGetWindowAttributes(display, (Window)(uintptr_t)hwnd, &attributes);
    XTranslateCoordinates(display, (Window)(uintptr_t)hwnd, DefaultRootWindow(display), 0, 0, &x, &y, &child);
    error = end_trap(display);
    pthread_mutex_unlock(&lock);
    if (error) { errno = ERROR_INVALID_HANDLE; return 0; }
    rect->left = x;
    rect->top = y;
    rect->right = x + attributes.width;
    rect->bottom = y + attributes.height;
    return 1;
}

/* The shell: Mono runs a URL as the program <cwd>/<url>; the URL goes to xdg-open instead. */
static const char *url_of(const char *path)
{
    const char *scheme = path ? strstr(path, "://") : NULL;
    if (!scheme) return NULL;
    while (scheme > path && scheme[-1] != '/') scheme--;
    return scheme;
}

int access(const char *path, int mode)
{
    static int (*real_access)(const char *, int);
    if (url_of(path)) return 0;
    if (!real_access) real_access = dlsym(RTLD_NEXT, "access");
    return real_access(path, mode);
}

int stat(const char *path, struct stat *buffer)
{
    static int (*real_stat)(const char *, struct stat *);
    if (url_of(path)) {
        memset(buffer, 0, sizeof *buffer);
        buffer->st_mode = S_IFREG | 0755;
        return 0;
    }
    if (!real_stat) real_stat = dlsym(RTLD_NEXT, "stat");
    return real_stat(path, buffer);
}

int execve(const char *path, char *const argv[], char *const envp[])
{
    static int (*real_execve)(const char *, char *const[], char *const[]);
    const char *url = url_of(path);
    if (url) {
        char *const open_argv[] = { "xdg-open", (char *)url, NULL };
        return execvpe("xdg-open", open_argv, envp);
    }
    if (!real_execve) real_execve = dlsym(RTLD_NEXT, "execve");
    return real_execve(path, argv, envp);
}
