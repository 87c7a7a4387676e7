/* Stand-in for hid.dll: HidD_* and HidP_GetCaps on the stand-in devices, whose folder holds
 * input (input reports, one hex line each, report id first), output (every output report and
 * set-feature report written is appended as a hex line) and feature (feature reports by id). */
#include "win32.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t Size; uint16_t VendorID, ProductID, VersionNumber; } HIDD_ATTRIBUTES;
typedef struct {
	uint16_t Usage, UsagePage, InputReportByteLength, OutputReportByteLength, FeatureReportByteLength;
	uint16_t Reserved[17], Numbers[10];
} HIDP_CAPS;

const GUID hid_guid = { 0x4d1e55b2, 0xf16f, 0x11cf, { 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };

/* hex digit pairs of a line, anything else is skipped */
static int hexline(const char *s, unsigned char *out, int max)
{
	int n = 0, hi = -1, v;
	for (; *s; s++) {
		if (!isxdigit((unsigned char)*s))
			continue;
		v = isdigit((unsigned char)*s) ? *s - '0' : tolower((unsigned char)*s) - 'a' + 10;
		if (hi < 0)
			hi = v;
		else {
			if (n < max)
				out[n] = hi * 16 + v;
			n++;
			hi = -1;
		}
	}
	return n < max ? n : max;
}

static FILE *dev_open(const char *dir, const char *file, const char *mode)
{
	char path[700];
	snprintf(path, sizeof path, "%s/%s", dir, file);
	return fopen(path, mode);
}

int dev_report(const char *dir, const char *file, int index, int id, unsigned char *buf, int n)
{
	static __thread char line[8192];
	static __thread unsigned char rep[4096];
	FILE *f = dev_open(dir, file, "r");
	int len = -1, l, i = 0;
	if (!f)
		return -1;
	while (fgets(line, sizeof line, f)) {
		if (!(l = hexline(line, rep, sizeof rep)) || (index < 0 && rep[0] != id))
			continue;
		memset(buf, 0, n);
		memcpy(buf, rep, l < n ? l : n);
		len = l;
		if (index < 0 || i++ == index)
			break;
	}
	fclose(f);
	return len;
}

int dev_longest(const char *dir, const char *file)
{
	static __thread char line[8192];
	static __thread unsigned char rep[4096];
	FILE *f = dev_open(dir, file, "r");
	int max = 0, l;
	if (!f)
		return 0;
	while (fgets(line, sizeof line, f))
		if ((l = hexline(line, rep, sizeof rep)) > max)
			max = l;
	fclose(f);
	return max;
}

int dev_append(const char *dir, const char *file, const unsigned char *buf, int n)
{
	FILE *f = dev_open(dir, file, "a");
	int i;
	if (!f)
		return -1;
	for (i = 0; i < n; i++)
		fprintf(f, "%02X", buf[i]);
	fputc('\n', f);
	return fclose(f);
}

void HidD_GetHidGuid(GUID *g)
{
	*g = hid_guid;
}

BOOL HidD_GetAttributes(int h, HIDD_ATTRIBUTES *a)
{
	struct handle *d = handle_get(h, H_DEVICE);
	if (!d)
		return FALSE;
	a->VendorID = d->vid;
	a->ProductID = d->pid;
	a->VersionNumber = 0;
	return TRUE;
}

/* The preparsed data here is the capabilities: report lengths from the device's files; without an
 * output line yet, the output report is as long as the input report. */
BOOL HidD_GetPreparsedData(int h, HIDP_CAPS **pp)
{
	struct handle *d = handle_get(h, H_DEVICE);
	if (!d || !(*pp = calloc(1, sizeof **pp)))
		return FALSE;
	(*pp)->InputReportByteLength = dev_longest(d->dir, "input");
	(*pp)->OutputReportByteLength = dev_longest(d->dir, "output");
	if (!(*pp)->OutputReportByteLength)
		(*pp)->OutputReportByteLength = (*pp)->InputReportByteLength;
	(*pp)->FeatureReportByteLength = dev_longest(d->dir, "feature");
	return TRUE;
}

int HidP_GetCaps(HIDP_CAPS *pp, HIDP_CAPS *caps)
{
	*caps = *pp;
	return 0x00110000;	/* HIDP_STATUS_SUCCESS */
}

BOOL HidD_FreePreparsedData(HIDP_CAPS *pp)
{
	free(pp);
	return TRUE;
}

BOOL HidD_GetNumInputBuffers(int h, int *n)
{
	struct handle *d = handle_get(h, H_DEVICE);
	if (!d)
		return FALSE;
	*n = d->nbuf;
	return TRUE;
}

BOOL HidD_SetNumInputBuffers(int h, int n)
{
	struct handle *d = handle_get(h, H_DEVICE);
	if (!d || n < 2 || n > 512)
		return FALSE;
	d->nbuf = n;
	return TRUE;
}

/* Reports are made when read, so no report waits in a queue. */
BOOL HidD_FlushQueue(int h)
{
	return handle_get(h, H_DEVICE) != NULL;
}

BOOL HidD_GetFeature(int h, unsigned char *buf, int n)
{
	struct handle *d = handle_get(h, H_DEVICE);
	return d && n > 0 && dev_report(d->dir, "feature", -1, buf[0], buf, n) >= 0;
}

BOOL HidD_SetFeature(int h, const unsigned char *buf, int n)
{
	struct handle *d = handle_get(h, H_DEVICE);
	return d && dev_append(d->dir, "output", buf, n) == 0;
}
