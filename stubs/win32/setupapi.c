/* Stand-in for setupapi.dll: enumerates the HID device interfaces, which are the stand-in devices
 * (folders vvvv_pppp or vvvv_pppp_n under $STANDIN_DIR/devices, STANDIN_DIR defaulting to ./standin). */
#include "win32.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t cbSize; GUID InterfaceClassGuid; uint32_t Flags; uintptr_t Reserved; } SP_DEVICE_INTERFACE_DATA;
struct devset { int count; struct dirent **list; };

void devices_dir(char *out, size_t n)
{
	const char *s = getenv("STANDIN_DIR");
	snprintf(out, n, "%s/devices", s && *s ? s : "standin");
}

int device_parse(const char *name, int *vid, int *pid)
{
	char c;
	int k = sscanf(name, "%4x_%4x%c", vid, pid, &c);
	return strlen(name) >= 9 && name[4] == '_' && (k == 2 || (k == 3 && c == '_'));
}

static int is_device(const struct dirent *e)
{
	int vid, pid;
	return (e->d_type == DT_DIR || e->d_type == DT_UNKNOWN) && device_parse(e->d_name, &vid, &pid);
}

int device_list(struct dirent ***list)
{
	char dir[600];
	devices_dir(dir, sizeof dir);
	return scandir(dir, list, is_device, alphasort);
}

void device_path(const char *name, char *out, size_t n)
{
	int vid, pid;
	device_parse(name, &vid, &pid);
	snprintf(out, n, "\\\\?\\hid#vid_%04x&pid_%04x#%s#{4d1e55b2-f16f-11cf-88cb-001111000030}", vid, pid, name);
}

struct devset *SetupDiGetClassDevs(const GUID *g, const char *enumerator, void *hwnd, int flags)
{
	struct devset *s = calloc(1, sizeof *s);
	if (s && (s->count = device_list(&s->list)) < 0)
		s->count = 0;
	return s;
}

BOOL SetupDiEnumDeviceInterfaces(struct devset *s, void *info, const GUID *g, int index, SP_DEVICE_INTERFACE_DATA *d)
{
	if (index >= s->count) {
		errno = 259;	/* ERROR_NO_MORE_ITEMS */
		return FALSE;
	}
	d->InterfaceClassGuid = *g;
	d->Flags = 1;		/* SPINT_ACTIVE */
	d->Reserved = index + 1;
	return TRUE;
}

/* SP_DEVICE_INTERFACE_DETAIL_DATA: cbSize, then the path (ANSI here, as Mono passes CharSet.Auto) */
BOOL SetupDiGetDeviceInterfaceDetail(struct devset *s, SP_DEVICE_INTERFACE_DATA *d, char *detail, int size, int *required, void *info)
{
	char path[400];
	int need;
	device_path(s->list[d->Reserved - 1]->d_name, path, sizeof path);
	need = 4 + strlen(path) + 1;
	if (required)
		*required = need;
	if (!detail || size < need) {
		errno = 122;	/* ERROR_INSUFFICIENT_BUFFER */
		return FALSE;
	}
	strcpy(detail + 4, path);
	return TRUE;
}

BOOL SetupDiDestroyDeviceInfoList(struct devset *s)
{
	int i;
	for (i = 0; i < s->count; i++)
		free(s->list[i]);
	free(s->list);
	free(s);
	return TRUE;
}
