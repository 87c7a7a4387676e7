/* Stand-in for user32.dll: window messages between the processes of one X display, as Mono's
 * WinForms X11 driver takes them: an X ClientMessage of type _SWF_PostMessageAtom with
 * data.l = {hwnd, msg, wParam, lParam} reaches the WndProc of the control whose Handle is hwnd.
 * Only 32 bits of each value cross. RegisterDeviceNotification watches $STANDIN_DIR/devices and
 * posts WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE placed below 2 GiB. */
#include "win32.h"
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

static Display *dpy;
static XErrorHandler prev_handler;
static pthread_mutex_t xlock = PTHREAD_MUTEX_INITIALIZER;

/* errors of this library's own connection (a window gone meanwhile) are ignored */
static int on_error(Display *d, XErrorEvent *e)
{
	return d == dpy || !prev_handler ? 0 : prev_handler(d, e);
}

/* returns with xlock held */
static Display *x_lock(void)
{
	pthread_mutex_lock(&xlock);
	if (!dpy && (dpy = XOpenDisplay(NULL)))
		prev_handler = XSetErrorHandler(on_error);
	return dpy;
}

static void x_send(Window w, long hwnd, long msg, long wp, long lp)
{
	XEvent ev;
	memset(&ev, 0, sizeof ev);
	ev.xclient.type = ClientMessage;
	ev.xclient.window = w;
	ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = hwnd;
	ev.xclient.data.l[1] = msg;
	ev.xclient.data.l[2] = wp;
	ev.xclient.data.l[3] = lp;
	XSendEvent(dpy, w, False, NoEventMask, &ev);
}

/* top-level windows: children of the root, and their children and grandchildren, because a
 * window manager puts a frame around a form's window and a form's Handle is a child of it */
static void x_broadcast(Window w, int depth, long msg, long wp, long lp)
{
	Window root, parent, *kids;
	unsigned n, i;
	if (!XQueryTree(dpy, w, &root, &parent, &kids, &n))
		return;
	for (i = 0; i < n; i++) {
		x_send(kids[i], kids[i], msg, wp, lp);
		if (depth > 1)
			x_broadcast(kids[i], depth - 1, msg, wp, lp);
	}
	if (kids)
		XFree(kids);
}

BOOL PostMessage(uintptr_t hwnd, unsigned msg, uintptr_t wp, uintptr_t lp)
{
	hwnd = (uint32_t)hwnd;
	if (!x_lock()) {
		pthread_mutex_unlock(&xlock);
		return FALSE;
	}
	if (hwnd == 0xFFFF)	/* HWND_BROADCAST */
		x_broadcast(DefaultRootWindow(dpy), 3, msg, (int32_t)wp, (int32_t)lp);
	else
		x_send(hwnd, hwnd, msg, (int32_t)wp, (int32_t)lp);
	XSync(dpy, False);
	pthread_mutex_unlock(&xlock);
	return TRUE;
}

/* The same id for the same name in every process of the display: the X atom of the name. */
unsigned RegisterWindowMessage(const char *name)
{
	unsigned id = 0;
	if (x_lock() && name && *name)
		id = 0xC000 + XInternAtom(dpy, name, False) % 0x4000;
	pthread_mutex_unlock(&xlock);
	return id;
}

/* raises the form's top-level X window */
BOOL BringWindowToTop(uintptr_t hwnd)
{
	Window w = (uint32_t)hwnd, root, parent, *kids;
	unsigned n;
	BOOL ok = FALSE;
	if (x_lock()) {
		while ((ok = XQueryTree(dpy, w, &root, &parent, &kids, &n)) && parent != root) {
			if (kids)
				XFree(kids);
			w = parent;
		}
		if (ok) {
			if (kids)
				XFree(kids);
			XRaiseWindow(dpy, w);
			XSync(dpy, False);
		}
	}
	pthread_mutex_unlock(&xlock);
	return ok;
}

struct notify { uint32_t hwnd; volatile int stop; pthread_t thread; char *seen; struct notify *next; };
static struct notify *notifications;	/* the registered ones, so that a stale handle is refused */
static pthread_mutex_t nlock = PTHREAD_MUTEX_INITIALIZER;

/* "\nname\n..." of the device folders now present */
static char *device_names(void)
{
	struct dirent **list;
	int n = device_list(&list), i;
	char *s = calloc(1, (n > 0 ? n : 0) * 258 + 2);
	strcpy(s, "\n");
	for (i = 0; i < n; i++) {
		strcat(strcat(s, list[i]->d_name), "\n");
		free(list[i]);
	}
	if (n > 0)
		free(list);
	return s;
}

/* posts WM_DEVICECHANGE for each name of a that is not in b */
static void post_changes(struct notify *r, const char *a, const char *b, long event)
{
	static char *low;
	static unsigned next;
	char key[260], path[400], *slot;
	const char *p, *e;
	int32_t *hdr;
	uint16_t *name;
	int i;
	uintptr_t at;
	/* a free page below 2 GiB: the 32 bits of lParam are sign-extended on the receiving side */
	for (at = 0x10000000; !low && at < 0x80000000; at += 0x1000000)
		if ((low = mmap((void *)at, 64 * 1024, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0)) == MAP_FAILED)
			low = NULL;
	for (p = a + 1; low && (e = strchr(p, '\n')); p = e + 1) {
		snprintf(key, sizeof key, "\n%.*s\n", (int)(e - p), p);
		if (strstr(b, key))
			continue;
		snprintf(key, sizeof key, "%.*s", (int)(e - p), p);
		device_path(key, path, sizeof path);
		/* DEV_BROADCAST_DEVICEINTERFACE_W: size, type, reserved, class guid, name */
		slot = low + (next++ % 64) * 1024;
		hdr = (int32_t *)slot;
		hdr[0] = 28 + 2 * (strlen(path) + 1);
		hdr[1] = 5;	/* DBT_DEVTYP_DEVICEINTERFACE */
		hdr[2] = 0;
		memcpy(slot + 12, &hid_guid, sizeof hid_guid);
		name = (uint16_t *)(slot + 28);
		for (i = 0; path[i]; i++)
			name[i] = (unsigned char)path[i];
		name[i] = 0;
		PostMessage(r->hwnd, 0x0219, event, (uintptr_t)slot);	/* WM_DEVICECHANGE */
	}
}

static void *watch(void *arg)
{
	struct notify *r = arg;
	char *now;
	while (!r->stop) {
		usleep(100000);
		now = device_names();
		post_changes(r, now, r->seen, 0x8000);		/* DBT_DEVICEARRIVAL */
		post_changes(r, r->seen, now, 0x8004);		/* DBT_DEVICEREMOVECOMPLETE */
		free(r->seen);
		r->seen = now;
	}
	return NULL;
}

void *RegisterDeviceNotification(uintptr_t hwnd, void *filter, int flags)
{
	struct notify *r = calloc(1, sizeof *r);
	r->hwnd = hwnd;
	r->seen = device_names();
	if (pthread_create(&r->thread, NULL, watch, r)) {
		free(r->seen);
		free(r);
		return NULL;
	}
	pthread_mutex_lock(&nlock);
	r->next = notifications;
	notifications = r;
	pthread_mutex_unlock(&nlock);
	return r;
}

BOOL UnregisterDeviceNotification(struct notify *r)
{
	struct notify **p;
	BOOL found = FALSE;
	pthread_mutex_lock(&nlock);
	for (p = &notifications; *p; p = &(*p)->next)
		if (*p == r) {
			*p = r->next;
			found = TRUE;
			break;
		}
	pthread_mutex_unlock(&nlock);
	if (!found)
		return FALSE;
	r->stop = 1;
	pthread_join(r->thread, NULL);
	free(r->seen);
	free(r);
	return TRUE;
}
