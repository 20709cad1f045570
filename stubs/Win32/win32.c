/*
 * Stand-in for the Windows system DLLs (kernel32, user32, sensapi, mpr, wininet, netapi32, ole32,
 * oleaut32) that the parts call through DllImport. Windows DLLs can't be loaded under Mono on
 * Linux, so this one library carries just the functions the jobs call; each part maps the DLL
 * names to it in its <Assembly>.dll.config.
 * The ini functions work on real ini files, the time functions return real time, the network
 * checks look at the real interfaces. There is no desktop window manager of Windows here: the
 * window and menu functions do the plainest thing that lets the code go on, and a WM_COPYDATA
 * message sent to a host window is appended to the file named by OBDALIN_WIN32_MESSAGES.
 */
#include <ctype.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

/* ---------- kernel32: ini files ---------- */

static FILE *open_ini(const char *path, const char *mode)
{
    FILE *f = fopen(path, mode);
    if (!f && strchr(path, '\\')) {            /* a Windows-style path: try it with slashes */
        char *p = strdup(path), *c;
        for (c = p; *c; c++) if (*c == '\\') *c = '/';
        f = fopen(p, mode);
        free(p);
    }
    return f;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Reads the whole file into lines; returns the count. */
static int read_lines(const char *path, char ***lines)
{
    FILE *f = open_ini(path, "r");
    char buf[4096];
    int n = 0, cap = 16;
    *lines = malloc(cap * sizeof(char *));
    if (!f) return 0;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        if (n == cap) *lines = realloc(*lines, (cap *= 2) * sizeof(char *));
        (*lines)[n++] = strdup(buf);
    }
    fclose(f);
    return n;
}

static int is_section(const char *line, char *name, size_t size)
{
    char tmp[4096], *t, *end;
    snprintf(tmp, sizeof tmp, "%s", line);
    t = trim(tmp);
    if (*t != '[' || !(end = strchr(t, ']'))) return 0;
    *end = 0;
    snprintf(name, size, "%s", trim(t + 1));
    return 1;
}

static int split_key(const char *line, char *key, size_t ksize, char *val, size_t vsize)
{
    char tmp[4096], *eq, *t;
    snprintf(tmp, sizeof tmp, "%s", line);
    t = trim(tmp);
    if (*t == ';' || *t == '#' || !(eq = strchr(t, '='))) return 0;
    *eq = 0;
    snprintf(key, ksize, "%s", trim(t));
    snprintf(val, vsize, "%s", trim(eq + 1));
    return 1;
}

static uint32_t copy_out(char *dst, uint32_t size, const char *src)
{
    size_t len = strlen(src);
    if (size == 0) return 0;
    if (len >= size) len = size - 1;
    memcpy(dst, src, len);
    dst[len] = 0;
    return (uint32_t)len;
}

/* Value of section/key, or the default. A null section lists the sections, a null key the keys,
   each ended by a null character (as Windows does). */
uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def,
                                 char *ret, uint32_t size, const char *file)
{
    char **lines, name[1024], k[1024], v[4096];
    int n = read_lines(file, &lines), i, in = 0;
    uint32_t used = 0;
    const char *found = NULL;
    char *value = NULL;
    for (i = 0; i < n; i++) {
        if (is_section(lines[i], name, sizeof name)) {
            in = section && strcasecmp(name, section) == 0;
            if (!section && used + strlen(name) + 2 <= size) {
                strcpy(ret + used, name);
                used += strlen(name) + 1;
            }
            continue;
        }
        if (!in || !split_key(lines[i], k, sizeof k, v, sizeof v)) continue;
        if (!key) {
            if (used + strlen(k) + 2 <= size) { strcpy(ret + used, k); used += strlen(k) + 1; }
        } else if (!found && strcasecmp(k, key) == 0) {
            value = strdup(v);
            found = value;
        }
    }
    for (i = 0; i < n; i++) free(lines[i]);
    free(lines);
    if (!section || !key) {
        if (size) ret[used] = 0;
        return used;
    }
    used = copy_out(ret, size, found ? found : (def ? def : ""));
    free(value);
    return used;
}

/* Sets section/key to val; a null val removes the key, a null key the whole section. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char **lines, name[1024], k[1024], v[4096];
    int n = read_lines(file, &lines), i, in = 0, done = 0, seen = 0;
    FILE *f;
    if (!section) return 0;
    if (!(f = open_ini(file, "w"))) return 0;
    for (i = 0; i < n; i++) {
        if (is_section(lines[i], name, sizeof name)) {
            if (in && !done && key && val) { fprintf(f, "%s=%s\n", key, val); done = 1; }
            in = strcasecmp(name, section) == 0;
            seen |= in;
            if (in && !key) continue;
        } else if (in) {
            if (!key) continue;
            if (split_key(lines[i], k, sizeof k, v, sizeof v) && strcasecmp(k, key) == 0) {
                if (val && !done) fprintf(f, "%s=%s\n", key, val);
                done = 1;
                continue;
            }
        }
        fprintf(f, "%s\n", lines[i]);
    }
    if (key && val && !done) {
        if (!in) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    fclose(f);
    for (i = 0; i < n; i++) free(lines[i]);
    free(lines);
    (void)seen;
    return 1;
}

uint32_t GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char buf[64];
    if (!GetPrivateProfileString(section, key, "", buf, sizeof buf, file)) return (uint32_t)def;
    return (uint32_t)atoi(buf);
}

/* ---------- kernel32: time and system ---------- */

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    *count = (int64_t)t.tv_sec * 1000000000LL + t.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(int64_t *freq)
{
    *freq = 1000000000LL;     /* the counter above counts nanoseconds */
    return 1;
}

/* The "Windows directory" is the folder named by windir, else /tmp. */
uint32_t GetWindowsDirectory(char *buf, uint32_t size)
{
    const char *dir = getenv("windir");
    return copy_out(buf, size, dir && *dir ? dir : "/tmp");
}

/* ---------- sensapi / wininet: network state from the real interfaces ---------- */

static int lan_up(void)
{
    struct ifaddrs *list, *a;
    int up = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (a = list; a; a = a->ifa_next)
        if ((a->ifa_flags & IFF_UP) && (a->ifa_flags & IFF_RUNNING) && !(a->ifa_flags & IFF_LOOPBACK)) up = 1;
    freeifaddrs(list);
    return up;
}

int IsNetworkAlive(int *flags)
{
    int up = lan_up();
    *flags = up ? 1 /* NETWORK_ALIVE_LAN */ : 0;
    return up;
}

int InternetGetConnectedState(int *flags, int reserved)
{
    int up = lan_up();
    (void)reserved;
    *flags = up ? 0x02 /* INTERNET_CONNECTION_LAN */ : 0;
    return up;
}

/* ---------- mpr: no mapped network drives here ---------- */

int WNetGetUniversalName(const void *localPath, int infoLevel, void *buffer, int *bufferSize)
{
    (void)localPath; (void)infoLevel; (void)buffer; (void)bufferSize;
    return 2250;              /* ERROR_NOT_CONNECTED: the path is not on a mapped drive */
}

/* ---------- netapi32: no SMB shares are served here ---------- */

int NetShareEnum(void *server, int level, void **buffer, int maxLen, int *read, int *total, int *resume)
{
    (void)server; (void)level; (void)maxLen; (void)resume;
    *buffer = NULL; *read = 0; *total = 0;
    return 0;
}

int NetApiBufferFree(void *buffer) { (void)buffer; return 0; }

/* ---------- ole32 / oleaut32: there is no COM class registry nor running-object table ---------- */

int CLSIDFromProgIDEx(const void *progId, void *clsid)
{
    (void)progId; memset(clsid, 0, 16);
    return (int)0x800401F3;   /* CO_E_CLASSSTRING: no such ProgID registered */
}

int GetActiveObject(const void *clsid, void *reserved, void **unknown)
{
    (void)clsid; (void)reserved; *unknown = NULL;
    return (int)0x800401E3;   /* MK_E_UNAVAILABLE: no running object */
}

/* ---------- user32: windows and menus ---------- */

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;
typedef struct { uintptr_t dwData; uint32_t cbData; const void *lpData; } COPYDATASTRUCT;

void *GetSystemMenu(void *hwnd, int revert) { (void)revert; return hwnd ? hwnd : (void *)1; }
int EnableMenuItem(void *menu, uint32_t id, uint32_t enable) { (void)menu; (void)id; (void)enable; return 0; }
int AppendMenu(void *menu, uint32_t flags, uintptr_t id, const char *text) { (void)menu; (void)flags; (void)id; (void)text; return 1; }
int InsertMenu(void *menu, uint32_t pos, uint32_t flags, uintptr_t id, const char *text) { (void)menu; (void)pos; (void)flags; (void)id; (void)text; return 1; }
void *SetParent(void *child, void *parent) { (void)child; (void)parent; return NULL; }
int GetWindowRect(void *hwnd, RECT *r) { (void)hwnd; memset(r, 0, sizeof *r); return 1; }
int ScreenToClient(void *hwnd, POINT *p) { (void)hwnd; (void)p; return 1; }
int ClientToScreen(void *hwnd, POINT *p) { (void)hwnd; (void)p; return 1; }

/* A message to the host window: WM_COPYDATA's bytes are appended, as one line, to the file that
   OBDALIN_WIN32_MESSAGES names, where the example's stand-in host reads them. */
intptr_t SendMessage(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    const char *path = getenv("OBDALIN_WIN32_MESSAGES");
    FILE *f;
    (void)wParam;
    if (msg != 0x004A || !lParam || !path || !(f = fopen(path, "a"))) return 0;
    {
        const COPYDATASTRUCT *cds = (const COPYDATASTRUCT *)lParam;
        fprintf(f, "%lu %lu ", (unsigned long)(uintptr_t)hwnd, (unsigned long)cds->dwData);
        fwrite(cds->lpData, 1, cds->cbData, f);
        fputc('\n', f);
    }
    fclose(f);
    return 1;
}
