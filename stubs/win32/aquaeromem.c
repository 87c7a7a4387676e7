/* Stand-in for the native helper AquaeroMem.dll (built into libAquaeroMem.so through libwin32stub.so).
 * Shared memory between lecture and preference is a POSIX shared memory object named after the name
 * given to dll_creer_shm/dll_ouvrir_shm (with a hash of $STANDIN_DIR added when that variable is set,
 * so separate stand-in worlds do not meet); the cross-process lock is a robust process-shared mutex in it.
 * CPU temperatures come from the file $STANDIN_DIR/cpu (two integers), dll_cmd_shut appends a line to
 * $STANDIN_DIR/shutdown instead of shutting the machine down, and dll_cmd2usb command 3 restarts the
 * stand-in devices ($STANDIN_DIR/devices/vvvv_pppp[_n]) whose instance id matches, by appending a line
 * to the file `restarts` in the device folder. STANDIN_DIR defaults to ./standin. */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define AQ_NB 3
#define AQ_SLOTS 20
#define AQ_NAME 11
#define AQ_MAGIC 0x41514d31

struct aq_shm {
	int magic;
	pthread_mutex_t lock;
	double val[AQ_NB][AQ_SLOTS];
	char factory[AQ_NB][AQ_SLOTS][AQ_NAME];
	char user[AQ_NB][AQ_SLOTS][AQ_NAME];
	int status[AQ_NB], value[AQ_NB];
	int cpu[3];
	unsigned int hwnd;
	char path[256];
};

static struct aq_shm *aq_mem;
static char aq_shm_name[300];
static int aq_creator;

static const char *aq_dir(void)
{
	const char *d = getenv("STANDIN_DIR");
	return d && *d ? d : "./standin";
}

static void aq_name(const char *name)
{
	unsigned long h = 5381;
	const char *d = getenv("STANDIN_DIR");
	char abs[4096];
	if (d && *d) {
		if (!realpath(d, abs))
			snprintf(abs, sizeof abs, "%s", d);
		for (const char *p = abs; *p; p++)
			h = h * 33 + (unsigned char)*p;
		snprintf(aq_shm_name, sizeof aq_shm_name, "/%s_%lx", name, h);
	} else
		snprintf(aq_shm_name, sizeof aq_shm_name, "/%s", name);
}

static int aq_map(int fd)
{
	void *p = mmap(NULL, sizeof(struct aq_shm), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
	close(fd);
	if (p == MAP_FAILED)
		return 0;
	aq_mem = p;
	return 1;
}

static int aq_ok(int aqua, int slot)
{
	return aq_mem && aqua >= 0 && aqua < AQ_NB && slot >= 0 && slot < AQ_SLOTS;
}

static void aq_copy(char *dst, int cap, const char *src)
{
	if (cap <= 0)
		return;
	snprintf(dst, cap, "%s", src ? src : "");
}

int dll_creer_shm(const char *name)
{
	if (aq_mem)
		return 1;
	aq_name(name);
	int fd = shm_open(aq_shm_name, O_CREAT | O_RDWR, 0666);
	if (fd < 0 || ftruncate(fd, sizeof(struct aq_shm)) != 0 || !aq_map(fd))
		return 0;
	aq_creator = 1;
	if (aq_mem->magic != AQ_MAGIC) {
		pthread_mutexattr_t a;
		pthread_mutexattr_init(&a);
		pthread_mutexattr_setpshared(&a, PTHREAD_PROCESS_SHARED);
		pthread_mutexattr_setrobust(&a, PTHREAD_MUTEX_ROBUST);
		pthread_mutex_init(&aq_mem->lock, &a);
		aq_mem->magic = AQ_MAGIC;
	}
	return 1;
}

/* false when nobody created it */
int dll_ouvrir_shm(const char *name)
{
	if (aq_mem)
		return 1;
	aq_name(name);
	int fd = shm_open(aq_shm_name, O_RDWR, 0);
	if (fd < 0)
		return 0;
	struct stat st;
	if (fstat(fd, &st) != 0 || st.st_size < (off_t)sizeof(struct aq_shm)) {
		close(fd);
		return 0;
	}
	return aq_map(fd);
}

/* the creator removes the name, as a Windows mapping goes away with its last handle */
void dll_fermer_shm(void)
{
	if (!aq_mem)
		return;
	munmap(aq_mem, sizeof(struct aq_shm));
	aq_mem = NULL;
	if (aq_creator)
		shm_unlink(aq_shm_name);
	aq_creator = 0;
}

void dll_lock_shm(void)
{
	if (aq_mem && pthread_mutex_lock(&aq_mem->lock) == EOWNERDEAD)
		pthread_mutex_consistent(&aq_mem->lock);
}

void dll_unlock_shm(void)
{
	if (aq_mem)
		pthread_mutex_unlock(&aq_mem->lock);
}

void dll_ecrire_shm(int aqua, int slot, double v)
{
	if (aq_ok(aqua, slot))
		aq_mem->val[aqua][slot] = v;
}

void dll_lire_shm(int aqua, int slot, double *v)
{
	if (aq_ok(aqua, slot))
		*v = aq_mem->val[aqua][slot];
}

void dll_ecrire_name_shm(int aqua, int slot, const char *factory, const char *user)
{
	if (!aq_ok(aqua, slot))
		return;
	aq_copy(aq_mem->factory[aqua][slot], AQ_NAME, factory);
	aq_copy(aq_mem->user[aqua][slot], AQ_NAME, user);
}

void dll_lire_name_shm(int aqua, int slot, char *factory, int fcap, char *user, int ucap)
{
	if (!aq_ok(aqua, slot))
		return;
	aq_copy(factory, fcap, aq_mem->factory[aqua][slot]);
	aq_copy(user, ucap, aq_mem->user[aqua][slot]);
}

void dll_ecrire_info(int aqua, int status, int value)
{
	if (aq_ok(aqua, 0)) {
		aq_mem->status[aqua] = status;
		aq_mem->value[aqua] = value;
	}
}

void dll_lire_info(int aqua, int *status, int *value)
{
	if (aq_ok(aqua, 0)) {
		*status = aq_mem->status[aqua];
		*value = aq_mem->value[aqua];
	}
}

void dll_ecrire_cpu_shm(int c0, int c1, int c)
{
	if (aq_mem) {
		aq_mem->cpu[0] = c0;
		aq_mem->cpu[1] = c1;
		aq_mem->cpu[2] = c;
	}
}

void dll_lire_cpu_shm(int *c0, int *c1, int *c)
{
	if (aq_mem) {
		*c0 = aq_mem->cpu[0];
		*c1 = aq_mem->cpu[1];
		*c = aq_mem->cpu[2];
	}
}

void dll_ecrire_hwnd_shm(unsigned int hwnd)
{
	if (aq_mem)
		aq_mem->hwnd = hwnd;
}

void dll_lire_hwnd_shm(unsigned int *hwnd)
{
	if (aq_mem)
		*hwnd = aq_mem->hwnd;
}

void dll_ecrire_path_shm(const char *path)
{
	if (aq_mem)
		aq_copy(aq_mem->path, sizeof aq_mem->path, path);
}

void dll_lire_path_shm(char *path, int cap)
{
	if (aq_mem)
		aq_copy(path, cap, aq_mem->path);
}

/* CPU sensor: the file $STANDIN_DIR/cpu */
static void aq_file(char *buf, size_t n, const char *leaf)
{
	snprintf(buf, n, "%s/%s", aq_dir(), leaf);
}

int dll_startup(char *msg, int cap)
{
	char f[4096];
	aq_file(f, sizeof f, "cpu");
	if (access(f, R_OK) != 0) {
		char m[4200];
		snprintf(m, sizeof m, "No CPU temperature sensor (%s missing)", f);
		aq_copy(msg, cap, m);
		return 0;
	}
	aq_copy(msg, cap, "CPU temperature sensor ready");
	return 1;
}

void dll_ReadTemp(int *t0, int *t1)
{
	char f[4096];
	aq_file(f, sizeof f, "cpu");
	FILE *fp = fopen(f, "r");
	if (!fp)
		return;
	if (fscanf(fp, "%d %d", t0, t1) < 2)
		*t1 = *t0;
	fclose(fp);
}

void dll_shutdown(void)
{
	/* nothing held for the CPU sensor file */
}

static void aq_append(const char *file, const char *line)
{
	FILE *fp = fopen(file, "a");
	if (fp) {
		fprintf(fp, "%s %ld\n", line, (long)time(NULL));
		fclose(fp);
	}
}

void dll_cmd_shut(void)
{
	char f[4096];
	aq_file(f, sizeof f, "shutdown");
	aq_append(f, "shutdown");
}

/* case-insensitive match with '*' as wildcard */
static int aq_match(const char *p, const char *s)
{
	if (*p == '*')
		return aq_match(p + 1, s) || (*s && aq_match(p, s + 1));
	if (!*p)
		return !*s;
	return *s && tolower((unsigned char)*p) == tolower((unsigned char)*s) && aq_match(p + 1, s + 1);
}

/* info: 0 done, 3 no such device, 4 unknown command */
void dll_cmd2usb(int cmd, const char *pattern, int *info)
{
	if (cmd != 3) {
		*info = 4;
		return;
	}
	char d[4096];
	aq_file(d, sizeof d, "devices");
	DIR *dir = opendir(d);
	int found = 0;
	struct dirent *e;
	while (dir && (e = readdir(dir))) {
		unsigned int vid, pid;
		if (e->d_name[0] == '.' || sscanf(e->d_name, "%4x_%4x", &vid, &pid) != 2)
			continue;
		char usb[600], hid[600], f[4400];
		snprintf(usb, sizeof usb, "USB\\VID_%04X&PID_%04X\\%s", vid, pid, e->d_name);
		snprintf(hid, sizeof hid, "HID\\VID_%04X&PID_%04X\\%s", vid, pid, e->d_name);
		if (!aq_match(pattern, usb) && !aq_match(pattern, hid))
			continue;
		snprintf(f, sizeof f, "%s/%s/restarts", d, e->d_name);
		aq_append(f, "restart");
		found = 1;
	}
	if (dir)
		closedir(dir);
	*info = found ? 0 : 3;
}
