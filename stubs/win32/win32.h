/* Shared state of the Windows API stand-in (kernel32, hid, setupapi, user32 on Linux):
 * the handle table and the stand-in devices under $STANDIN_DIR/devices. */
#ifndef WIN32STUB_H
#define WIN32STUB_H
#include <stddef.h>
#include <stdint.h>
#include <dirent.h>

typedef int BOOL;
#define TRUE 1
#define FALSE 0
#define ERROR_DEVICE_NOT_CONNECTED 1167

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
extern const GUID hid_guid;	/* {4d1e55b2-f16f-11cf-88cb-001111000030} */

enum { H_FREE, H_DEVICE, H_EVENT, H_MAPPING };
struct handle {
	int type;
	char dir[600];		/* device: its folder */
	int vid, pid, readpos, nbuf;
	int signaled, manual;	/* event */
	int fd;			/* file mapping */
};
int handle_new(int type);			/* a new handle value, 0 when the table is full */
struct handle *handle_get(int h, int type);	/* NULL unless h is an open handle of that type */

/* devices: folders vvvv_pppp or vvvv_pppp_n under $STANDIN_DIR/devices (default ./standin) */
void devices_dir(char *out, size_t n);
int device_parse(const char *name, int *vid, int *pid);
int device_list(struct dirent ***list);		/* sorted; -1 without the folder */
void device_path(const char *name, char *out, size_t n);	/* \\?\hid#vid_..&pid_..#name#{hid guid} */
/* report at line index (the last line when there are fewer), or the line with report id (index < 0);
 * copied zero-padded into buf[n]; returns its length or -1 */
int dev_report(const char *dir, const char *file, int index, int id, unsigned char *buf, int n);
int dev_longest(const char *dir, const char *file);
int dev_append(const char *dir, const char *file, const unsigned char *buf, int n);
#endif
