/* Stand-in for the user32.dll calls that the program makes and Mono lacks. The desktop window
   is the X root window, and its device context is a GDI+ graphics on it (libgdiplus), which
   Graphics.FromHdc accepts. SendMessage hands the message to Windows Forms' own message layer
   (XplatUI); ReleaseCapture releases the X pointer grab. */
#include <dlfcn.h>
#include <stdint.h>
#include <X11/Xlib.h>
#include "host.h"

typedef int (*create_fn)(Drawable, Display *, void **);
typedef int (*delete_fn)(void *);

static Display *display;

static Display *get_display(void)
{
	if (!display)
		display = XOpenDisplay(NULL);
	return display;
}

static void *gdiplus(const char *name)
{
	void *f = dlsym(RTLD_DEFAULT, name);
	if (!f) {
		void *lib = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_GLOBAL);
		f = lib ? dlsym(lib, name) : NULL;
	}
	return f;
}

intptr_t GetDesktopWindow(void)
{
	Display *d = get_display();
	return d ? (intptr_t)DefaultRootWindow(d) : 0;
}

void *GetDC(intptr_t window)
{
	void *graphics = NULL;
	create_fn create = (create_fn)gdiplus("GdipCreateFromXDrawable_linux");
	Display *d = get_display();
	if (!create || !d || create((Drawable)(window ? window : (intptr_t)DefaultRootWindow(d)), d, &graphics) != 0)
		return NULL;
	return graphics;
}

int ReleaseDC(intptr_t window, void *dc)
{
	delete_fn del = (delete_fn)gdiplus("GdipDeleteGraphics");
	return dc && del && del(dc) == 0;
}

int SendMessage(intptr_t window, int message, int wparam, int lparam)
{
	intptr_t w = wparam, l = lparam;
	void *args[] = { &window, &message, &w, &l };
	return host_invoke("System.Windows.Forms", "System.Windows.Forms", "XplatUI", "SendMessage", 4, args);
}

int ReleaseCapture(void)
{
	Display *d = get_display();
	if (!d)
		return 0;
	XUngrabPointer(d, CurrentTime);
	XFlush(d);
	return 1;
}
