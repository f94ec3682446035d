/*
 * Stand-in for the Windows host: the calls that MyShooter and Tao.Platform.Windows make into
 * user32.dll, gdi32.dll, kernel32.dll, the WGL part of opengl32.dll and winmm.dll, which Linux
 * lacks. Mono reaches it through the dllmap entries of Tao.Platform.Windows.dll.config and
 * MyShooter.exe.config. A device context is the X window itself (Mono's window handle is the
 * X window id), a WGL context is a GLX context for that window's visual, a key's state is read
 * from the X keyboard, and MCI commands, having no sound device here, are written one a line
 * on standard error.
 */
#include <stdio.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <GL/glx.h>

static Display *display;

static Display *GetDisplay(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

/* user32.dll */
void *GetDC(void *hwnd)
{
    return hwnd;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    return 1;
}

short GetKeyState(int virtualKey)
{
    char keys[32];
    /* a letter's virtual key is its upper case ASCII code; its keysym is the lower case one */
    KeySym sym = virtualKey >= 'A' && virtualKey <= 'Z' ? virtualKey + 'a' - 'A' : virtualKey;
    KeyCode code = XKeysymToKeycode(GetDisplay(), sym);
    XQueryKeymap(display, keys);
    return code && (keys[code / 8] & (1 << (code % 8))) ? (short)0x8000 : 0;
}

/* gdi32.dll */
int ChoosePixelFormat(void *hdc, void *descriptor)
{
    return 1;
}

int SetPixelFormat(void *hdc, int format, void *descriptor)
{
    return 1;
}

int GetDeviceCaps(void *hdc, int index)
{
    return 96;
}

int SwapBuffers(void *hdc)
{
    glXSwapBuffers(GetDisplay(), (Window)hdc);
    return 1;
}

/* opengl32.dll, its WGL part */
void *wglCreateContext(void *hdc)
{
    XWindowAttributes attributes;
    XVisualInfo wanted, *visual;
    GLXContext context;
    int count;

    if (!GetDisplay() || !XGetWindowAttributes(display, (Window)hdc, &attributes))
        return NULL;
    wanted.visualid = XVisualIDFromVisual(attributes.visual);
    visual = XGetVisualInfo(display, VisualIDMask, &wanted, &count);
    if (!visual)
        return NULL;
    context = glXCreateContext(display, visual, NULL, True);
    XFree(visual);
    return context;
}

int wglMakeCurrent(void *hdc, void *context)
{
    if (!context)
        return glXMakeCurrent(GetDisplay(), None, NULL);
    return glXMakeCurrent(GetDisplay(), (Window)hdc, (GLXContext)context);
}

int wglDeleteContext(void *context)
{
    glXDestroyContext(GetDisplay(), (GLXContext)context);
    return 1;
}

void *wglGetProcAddress(const char *name)
{
    return NULL; /* no WGL extensions: Tao then uses its direct imports */
}

/* kernel32.dll */
void *LoadLibrary(const char *name)
{
    return (void *)1;
}

int SetProcessWorkingSetSize(void *process, int minimum, int maximum)
{
    return 1;
}

/* winmm.dll */
long mciSendString(const char *command, char *returned, int length, void *callback)
{
    fprintf(stderr, "%s\n", command);
    return 0;
}
