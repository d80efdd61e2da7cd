/* Stand-in for user32.dll entry points (Windows only) that Inkjet.Utilities calls: DestroyIcon
   for the icons IconReader gets from the shell stand-in (libgdiplus images, see
   stubs/native/shell32), and the foreground calls of Window.SetActive, which here reach only
   windows of other programs; X11 gives no way to raise those, so they report failure. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

int DestroyIcon(void *h)
{
    void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    int (*dispose)(void *);
    if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW);
    if (!h || !lib) return 0;
    dispose = (int (*)(void *))dlsym(lib, "GdipDisposeImage");
    return dispose && dispose(h) == 0;
}

int SetForegroundWindow(void *hwnd) { return 0; }

int ShowWindow(void *hwnd, int cmd) { return 0; }

int IsIconic(void *hwnd) { return 0; }

/* Stands in for the user32.dll and comctl32.dll entry points that 013 CommonControls calls:
   the message boxes' owner lookup (GetActiveWindow), the Close item of a form's system menu
   (GetSystemMenu, EnableMenuItem) and the drag image of the thumbnail views
   (ImageList_DragShowNolock). Mono has no native Windows desktop: there is no active native
   window, no system menu and no image-list drag image, so each answers as Windows does when
   the thing asked for is absent. Mapped in AiO.dll.config. */

/* No active native window: the message box then looks for an owner among its own forms. */
void *GetActiveWindow(void)
{
    return 0;
}

/* No system menu. */
void *GetSystemMenu(void *hwnd, int revert)
{
    (void)hwnd;
    (void)revert;
    return 0;
}

/* The menu item does not exist: -1, as Windows answers for a missing item. */
int EnableMenuItem(void *menu, unsigned int item, unsigned int enable)
{
    (void)menu;
    (void)item;
    (void)enable;
    return -1;
}

/* No drag image to show or hide; reports success so the drag goes on. */
int ImageList_DragShowNolock(int show)
{
    (void)show;
    return 1;
}

/* The scroll bars of 013's CustomListView: Mono draws a control's scroll bars itself, so no
   native scroll bar exists for the window. GetScrollInfo fails as Windows does for a window
   without one, GetScrollBarInfo reports the bar invisible (STATE_SYSTEM_INVISIBLE) and the
   position is 0, so the list view keeps its own bars hidden. */
typedef struct { int left, top, right, bottom; } rect_t;
typedef struct { int cbSize; rect_t rcScrollBar; int dxyLineButton, xyThumbTop, xyThumbBottom, reserved; int rgstate[6]; } scrollbarinfo_t;

int GetScrollInfo(void *hwnd, int bar, void *info)
{
    (void)hwnd;
    (void)bar;
    (void)info;
    return 0;
}

int GetScrollBarInfo(void *hwnd, unsigned int object, scrollbarinfo_t *info)
{
    int i;
    (void)hwnd;
    (void)object;
    for (i = 0; i < 6; i++) info->rgstate[i] = 0x8000;
    return 1;
}

int GetScrollPos(void *hwnd, int bar)
{
    (void)hwnd;
    (void)bar;
    return 0;
}

/* Window messages sent to a control's own handle (CustomListView's header and column
   messages): Mono's controls are not native windows and handle no Windows messages, so each
   message goes unanswered (0, as for a message a window does not process). */
/* Mono's ListView takes no LVM_ messages: a column insert (LVM_INSERTCOLUMNW) goes to the
   managed list-view stand-in Stubs.User32.ListViewMessages in Stubs.dll beside this library,
   called through Mono's embedding API. Other messages answer 0. */
long SendMessageW(void *hwnd, int msg, long wparam, long lparam)
{
    static void *method;
    void *(*invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    void *(*unbox)(void *) = dlsym(RTLD_DEFAULT, "mono_object_unbox");
    void *args[4], *exc = NULL, *result;
    if (msg != 0x1061 || !invoke) return 0;
    if (!method) {
        void *(*domain)(void) = dlsym(RTLD_DEFAULT, "mono_domain_get");
        void *(*open)(void *, const char *) = dlsym(RTLD_DEFAULT, "mono_domain_assembly_open");
        void *(*image)(void *) = dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
        void *(*klass)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
        void *(*find)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
        void *assembly, *type;
        char path[4096];
        Dl_info self;
        if (!dladdr((void *)SendMessageW, &self) || !strrchr(self.dli_fname, '/')) return 0;
        snprintf(path, sizeof path, "%.*s/Stubs.dll", (int)(strrchr(self.dli_fname, '/') - self.dli_fname), self.dli_fname);
        assembly = open(domain(), path);
        type = assembly ? klass(image(assembly), "Stubs.User32", "ListViewMessages") : NULL;
        method = type ? find(type, "Send", 4) : NULL;
        if (!method) return 0;
    }
    wparam = (int)wparam; /* the caller passes an int */
    args[0] = &hwnd; args[1] = &msg; args[2] = &wparam; args[3] = &lparam;
    result = invoke(method, NULL, args, &exc);
    return result && !exc ? *(long *)unbox(result) : 0;
}

long SendMessage(void *hwnd, int msg, long wparam, long lparam)
{
    return SendMessageW(hwnd, msg, wparam, lparam);
}
