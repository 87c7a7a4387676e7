/* Stand-in for kernel32.dll: handles, CreateFile/ReadFile/WriteFile on stand-in HID devices,
 * events and overlapped results, named file mappings shared between processes (POSIX shm).
 * The Windows last error is passed in errno (Mono's SetLastError reads errno). */
#include "win32.h"
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAXH 1024
static struct handle tab[MAXH];
static int last;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct { void *p; size_t n; } views[256];

typedef struct { uintptr_t Internal, InternalHigh; uint32_t Offset, OffsetHigh; void *hEvent; } OVERLAPPED;

int handle_new(int type)
{
	int k, i, h = 0;
	pthread_mutex_lock(&lock);
	for (k = 1; k < MAXH && !h; k++) {
		i = (last + k) % MAXH;
		if (i && tab[i].type == H_FREE) {
			memset(&tab[i], 0, sizeof tab[i]);
			tab[i].type = type;
			last = i;
			h = i * 4;
		}
	}
	pthread_mutex_unlock(&lock);
	return h;
}

struct handle *handle_get(int h, int type)
{
	if (h <= 0 || h % 4 || h / 4 >= MAXH || tab[h / 4].type != type)
		return NULL;
	return &tab[h / 4];
}

BOOL CloseHandle(int h)
{
	struct handle *o = NULL;
	int t;
	for (t = H_DEVICE; t <= H_MAPPING && !o; t++)
		o = handle_get(h, t);
	if (!o)
		return FALSE;
	if (o->type == H_MAPPING)
		close(o->fd);
	o->type = H_FREE;
	return TRUE;
}

int CreateFile(const char *name, unsigned access, unsigned share, void *sa, int disposition, int flags, int tmpl)
{
	char dev[256], dir[600];
	const char *p2, *p3;
	struct stat st;
	struct handle *d;
	int vid, pid, h;
	/* \\?\hid#vid_vvvv&pid_pppp#<folder>#{guid} */
	if (!name || !(p2 = strchr(name, '#')) || !(p2 = strchr(p2 + 1, '#')) || !(p3 = strchr(p2 + 1, '#'))
	    || p3 - p2 - 1 >= (int)sizeof dev)
		return -1;
	snprintf(dev, p3 - p2, "%s", p2 + 1);
	devices_dir(dir, sizeof dir);
	snprintf(dir + strlen(dir), sizeof dir - strlen(dir), "/%s", dev);
	if (!device_parse(dev, &vid, &pid) || stat(dir, &st) || !S_ISDIR(st.st_mode) || !(h = handle_new(H_DEVICE)))
		return -1;
	d = handle_get(h, H_DEVICE);
	snprintf(d->dir, sizeof d->dir, "%s", dir);
	d->vid = vid;
	d->pid = pid;
	d->nbuf = 32;
	return h;
}

/* An overlapped read completes at once: the stand-in device has its report ready. */
BOOL ReadFile(int h, unsigned char *buf, int n, int *done, OVERLAPPED *ov)
{
	struct handle *d = handle_get(h, H_DEVICE), *e;
	if (!d || dev_report(d->dir, "input", d->readpos, -1, buf, n) < 0) {
		errno = ERROR_DEVICE_NOT_CONNECTED;
		return FALSE;
	}
	d->readpos++;
	if (done)
		*done = n;
	if (ov) {
		ov->Internal = 0;
		ov->InternalHigh = n;
		if ((e = handle_get((int)(intptr_t)ov->hEvent, H_EVENT)))
			e->signaled = 1;
	}
	return TRUE;
}

BOOL WriteFile(int h, const unsigned char *buf, int n, int *done, void *ov)
{
	struct handle *d = handle_get(h, H_DEVICE);
	if (!d || dev_append(d->dir, "output", buf, n) < 0) {
		errno = ERROR_DEVICE_NOT_CONNECTED;
		return FALSE;
	}
	if (done)
		*done = n;
	return TRUE;
}

int CreateEvent(void *sa, BOOL manual, BOOL initial, const char *name)
{
	int h = handle_new(H_EVENT);
	if (h) {
		handle_get(h, H_EVENT)->manual = manual;
		handle_get(h, H_EVENT)->signaled = initial;
	}
	return h;
}

unsigned WaitForSingleObject(int h, unsigned ms)
{
	unsigned waited;
	struct handle *e;
	for (waited = 0;; waited++) {
		if (!(e = handle_get(h, H_EVENT)))
			return 0xFFFFFFFF;	/* WAIT_FAILED */
		if (e->signaled) {
			if (!e->manual)
				e->signaled = 0;
			return 0;		/* WAIT_OBJECT_0 */
		}
		if (ms != 0xFFFFFFFF && waited >= ms)
			return 258;		/* WAIT_TIMEOUT */
		usleep(1000);
	}
}

BOOL GetOverlappedResult(int h, OVERLAPPED *ov, int *done, BOOL wait)
{
	*done = (int)ov->InternalHigh;
	return ov->Internal == 0;
}

BOOL CancelIo(int h)
{
	return handle_get(h, H_DEVICE) != NULL;
}

/* Named mappings only (hFile is INVALID_HANDLE_VALUE, backed by the paging file on Windows). */
int CreateFileMappingA(int file, void *sa, int protect, unsigned sizeHigh, unsigned sizeLow, const char *name)
{
	char shm[300], *p;
	struct stat st;
	off_t size = ((off_t)sizeHigh << 32) | sizeLow;
	int fd, h;
	snprintf(shm, sizeof shm, "/%s", name);
	for (p = shm + 1; *p; p++)
		if (*p == '/')
			*p = '_';
	if ((fd = shm_open(shm, O_RDWR | O_CREAT, 0666)) < 0)
		return 0;
	if (!fstat(fd, &st) && st.st_size < size && ftruncate(fd, size)) {
		close(fd);
		return 0;
	}
	if (!(h = handle_new(H_MAPPING))) {
		close(fd);
		return 0;
	}
	handle_get(h, H_MAPPING)->fd = fd;
	return h;
}

void *MapViewOfFile(int h, int access, unsigned offHigh, unsigned offLow, unsigned n)
{
	struct handle *m = handle_get(h, H_MAPPING);
	off_t off = ((off_t)offHigh << 32) | offLow;
	struct stat st;
	void *p;
	int i;
	if (!m || fstat(m->fd, &st))
		return NULL;
	if (!n)
		n = st.st_size - off;
	if ((p = mmap(NULL, n, PROT_READ | PROT_WRITE, MAP_SHARED, m->fd, off)) == MAP_FAILED)
		return NULL;
	pthread_mutex_lock(&lock);
	for (i = 0; i < 256 && views[i].p; i++)
		;
	if (i < 256) {
		views[i].p = p;
		views[i].n = n;
	}
	pthread_mutex_unlock(&lock);
	return p;
}

BOOL UnmapViewOfFile(void *p)
{
	int i;
	BOOL ok = FALSE;
	pthread_mutex_lock(&lock);
	for (i = 0; i < 256; i++)
		if (p && views[i].p == p) {
			munmap(p, views[i].n);
			views[i].p = NULL;
			ok = TRUE;
		}
	pthread_mutex_unlock(&lock);
	return ok;
}
