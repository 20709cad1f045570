/*
 * Stand-in for the Advantage client engine (ace32.dll), because that Windows client and its
 * server can't be had here. BrideVio's ADS mode (018 Ads/AdsDatabase -> Class/AdsClass) calls
 * these entry points; 018's Obdalin.Database.Core.dll.config maps "ace32.dll" to this library.
 *
 * It works on real xBase files: a .dbf header with its field descriptors and fixed-width
 * records, memo blocks in .fpt (FoxPro/VFP tables) or .dbt (Clipper tables). Only what the
 * jobs call is here: connections, open/create/close tables, navigation, seek, scopes, field
 * reads and writes by name and type, append/delete, record and table locks, filters, locate,
 * and a small SELECT of the local SQL engine (WHERE, IN, LIKE, UNION, ORDER BY; result to a
 * cursor).
 *
 * A table handle walks the records in their natural order, an index handle in that index's order.
 * Locks: record and table locks hold between handles of this process; an exclusive open also
 * keeps other processes out (flock).
 *
 * Index files: compound index pages are neither read nor written. The stand-in keeps each
 * index file's tags (name, key expression, FOR condition, options) as text lines in the file
 * of that name (the structural <table>.cdx, or the file given to AdsCreateIndex); index order,
 * seeks and scopes are computed from the key expression over the data.
 * Encryption: the tables here are plain; the password calls are accepted and change nothing.
 *
 * The client passes most names as byte arrays without a terminating zero (Encoding.GetBytes).
 * Mono passes a byte[] pinned in place, and its length is the word just before the first
 * element: argument texts and caller buffers are sized from it (see arglen).
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <math.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))

/* one caller at a time: the client's migration reads tables from several threads */
static pthread_mutex_t g_mu = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static void unlock_mu(int *unused) { (void)unused; pthread_mutex_unlock(&g_mu); }
#define GUARD pthread_mutex_lock(&g_mu); __attribute__((cleanup(unlock_mu))) int guard_ = 0; (void)guard_

enum {
    AE_SUCCESS = 0, AE_DATA_TOO_LONG = 5003, AE_FILE_NOT_FOUND = 5004, AE_INSUFFICIENT_BUFFER = 5005,
    AE_INVALID_EXPRESSION = 5011, AE_INVALID_FIELDDEF = 5012, AE_INVALID_INDEX_HANDLE = 5014,
    AE_INVALID_INDEX_ORDER_NAME = 5016, AE_INVALID_HANDLE = 5018, AE_INVALID_OPTION = 5019,
    AE_INVALID_RECORD_NUMBER = 5022, AE_INVALID_TABLE_HANDLE = 5023, AE_INVALID_CONNECTION_HANDLE = 5024,
    AE_INVALID_FIELDNAME = 5032, AE_LOCK_FAILED = 5035, AE_NO_FILTER = 5037, AE_NOT_FOUND = 5041,
    AE_NOT_IMPLEMENTED = 5042, AE_INDEX_ALREADY_OPEN = 5065, AE_TABLE_NOT_EXCLUSIVE = 5067,
    AE_NO_CURRENT_RECORD = 5068, AE_INVALID_DATA_TYPE = 5070, AE_TABLE_READONLY = 5072,
    AE_RECORD_NOT_LOCKED = 5062, AE_TABLE_NOT_LOCKED = 5087, AE_INVALID_SQLSTATEMENT_HANDLE = 5106,
    AE_NOT_PREPARED = 5108, AE_INVALID_STATEMENT = 5153, AE_FILE_OPEN_FAILURE = 7008,
};

enum { H_CONNECTION = 1, H_TABLE = 2, H_INDEX = 3, H_STATEMENT = 4, H_CURSOR = 5 };
enum { T_NTX = 1, T_CDX = 2, T_ADT = 3, T_VFP = 4 };

/* ---------- arguments ---------- */

/* Length of a byte[] argument: the array length Mono keeps before the data, cut at a zero. */
static size_t arglen(const char *p)
{
    if (!p) return 0;
    uintptr_t a = (uintptr_t)p;
    if ((a & 7) == 0) {
        uint64_t n = *(const uint64_t *)(p - 8);
        const void *bounds = *(void *const *)(p - 16);
        if (bounds == NULL && n < (1u << 26)) return strnlen(p, (size_t)n);
    }
    return strlen(p);
}

/* Capacity of a byte[] buffer argument (same word), or -1 when it can't be told. */
static long argcap(const char *p)
{
    if (!p) return 0;
    uintptr_t a = (uintptr_t)p;
    if ((a & 7) == 0) {
        uint64_t n = *(const uint64_t *)(p - 8);
        const void *bounds = *(void *const *)(p - 16);
        if (bounds == NULL && n < (1u << 26)) return (long)n;
    }
    return -1;
}

static char *argdup(const char *p)
{
    size_t n = arglen(p);
    char *s = malloc(n + 1);
    memcpy(s, p ? p : "", n);
    s[n] = 0;
    return s;
}

static char *xstrdup(const char *s) { return strdup(s ? s : ""); }

static void rtrim(char *s) { size_t n = strlen(s); while (n && (s[n - 1] == ' ' || s[n - 1] == '\t' || s[n - 1] == '\r' || s[n - 1] == '\n')) s[--n] = 0; }

/* Copies text to a caller's buffer: *plen holds its size in (or the array tells it) and the
   length out. Too small a buffer gets what fits and AE_INSUFFICIENT_BUFFER. */
static int put_text(char *buf, int *plen, const char *text, size_t n)
{
    long cap = plen ? *plen : 0;
    long acap = argcap(buf);
    if (acap >= 0 && (cap <= 0 || cap > acap)) cap = acap;
    if (!buf) { if (plen) *plen = (int)n; return AE_SUCCESS; }
    int rc = AE_SUCCESS;
    size_t m = n;
    if ((long)n > cap) { m = cap > 0 ? (size_t)cap : 0; rc = AE_INSUFFICIENT_BUFFER; }
    memcpy(buf, text, m);
    if ((long)m < cap) buf[m] = 0;
    if (plen) *plen = (int)m;
    return rc;
}

/* ---------- settings and errors ---------- */

static int g_show_deleted = 1;
static int g_epoch = 1900;
static char g_datefmt[32] = "MM/DD/CCYY";
static int g_last_error = 0;
static char g_last_text[512] = "";

static int fail(int code, const char *fmt, ...) __attribute__((format(printf, 2, 3)));
static int fail(int code, const char *fmt, ...)
{
    va_list ap;
    g_last_error = code;
    va_start(ap, fmt);
    vsnprintf(g_last_text, sizeof g_last_text, fmt, ap);
    va_end(ap);
    return code;
}

/* ---------- paths ---------- */

/* Windows-style names (backslashes, a drive letter, any letter case) to an existing path. */
static char *resolve_path(const char *base, const char *name)
{
    char buf[4096];
    const char *n = name;
    if (strlen(n) >= 2 && isalpha((unsigned char)n[0]) && n[1] == ':' && access(n, F_OK) != 0) n += 2;
    if (n[0] == '/' || n[0] == '\\' || !base || !*base) snprintf(buf, sizeof buf, "%s", n);
    else snprintf(buf, sizeof buf, "%s/%s", base, n);
    for (char *c = buf; *c; c++) if (*c == '\\') *c = '/';
    if (access(buf, F_OK) == 0) return strdup(buf);
    /* walk the components, matching each one without regard to case */
    char out[4096] = "";
    char *save, *comp = buf[0] == '/' ? buf + 1 : buf;
    if (buf[0] == '/') strcpy(out, "/"); else strcpy(out, ".");
    int first = 1;
    for (char *tok = strtok_r(comp, "/", &save); tok; tok = strtok_r(NULL, "/", &save)) {
        char cand[4096];
        snprintf(cand, sizeof cand, "%s%s%s", out, (first && out[0] == '/') ? "" : "/", tok);
        if (access(cand, F_OK) != 0) {
            DIR *d = opendir(out);
            if (d) {
                struct dirent *e;
                while ((e = readdir(d))) if (strcasecmp(e->d_name, tok) == 0) {
                    snprintf(cand, sizeof cand, "%s%s%s", out, (first && out[0] == '/') ? "" : "/", e->d_name);
                    break;
                }
                closedir(d);
            }
        }
        snprintf(out, sizeof out, "%s", cand);
        first = 0;
    }
    return strdup(out);
}

static int exists(const char *p) { return access(p, F_OK) == 0; }

/* the same path with another extension */
static char *with_ext(const char *path, const char *ext)
{
    const char *slash = strrchr(path, '/');
    const char *dot = strrchr(path, '.');
    size_t n = (dot && (!slash || dot > slash)) ? (size_t)(dot - path) : strlen(path);
    char *s = malloc(n + strlen(ext) + 1);
    memcpy(s, path, n);
    strcpy(s + n, ext);
    return s;
}

static int has_ext(const char *path)
{
    const char *slash = strrchr(path, '/');
    const char *dot = strrchr(path, '.');
    return dot && (!slash || dot > slash);
}

/* an existing file with this extension, in upper or lower case */
static char *sibling(const char *path, const char *ext)
{
    char up[16];
    char *p = with_ext(path, ext);
    if (exists(p)) return p;
    free(p);
    size_t i;
    for (i = 0; ext[i] && i < sizeof up - 1; i++) up[i] = (char)toupper((unsigned char)ext[i]);
    up[i] = 0;
    p = with_ext(path, up);
    if (exists(p)) return p;
    free(p);
    return with_ext(path, ext);
}

/* ---------- handles ---------- */

static void **g_handles;
static int *g_htype;
static intptr_t g_nhandles = 1;
static intptr_t g_cap;

static intptr_t new_handle(int type, void *obj)
{
    if (g_nhandles >= g_cap) {
        g_cap = g_cap ? g_cap * 2 : 256;
        g_handles = realloc(g_handles, g_cap * sizeof *g_handles);
        g_htype = realloc(g_htype, g_cap * sizeof *g_htype);
    }
    g_handles[g_nhandles] = obj;
    g_htype[g_nhandles] = type;
    return g_nhandles++;
}

static void *get_handle(intptr_t h, int type)
{
    if (h <= 0 || h >= g_nhandles || !g_handles[h]) return NULL;
    if (type && g_htype[h] != type) return NULL;
    return g_handles[h];
}

static void drop_handle(intptr_t h) { if (h > 0 && h < g_nhandles) g_handles[h] = NULL; }

/* ---------- DBF files ---------- */

typedef struct field { char name[12]; char type; int offset, len, dec; } field;

typedef struct reclock { long rec; intptr_t owner; } reclock;

typedef struct dbf {
    char *path;
    int fd, refs, readonly;
    unsigned char ver;
    int hdrlen, reclen, nfields;
    long nrec;
    field *f;
    int memo_fd, memo_block;
    char memo_kind;                  /* 'F' .fpt, 'D' .dbt, 0 none */
    long version;                    /* grows with every write: index orders are rebuilt from it */
    intptr_t excl_owner, table_lock;
    reclock *locks;
    int nlocks, caplocks;
    struct dbf *next;
} dbf;

static dbf *g_dbfs;

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t le16(const unsigned char *p) { return (uint16_t)(p[0] | p[1] << 8); }
static uint32_t be32(const unsigned char *p) { return (uint32_t)p[0] << 24 | p[1] << 16 | p[2] << 8 | p[3]; }
static void put_le32(unsigned char *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }
static void put_le16(unsigned char *p, uint16_t v) { p[0] = v; p[1] = v >> 8; }
static void put_be32(unsigned char *p, uint32_t v) { p[0] = v >> 24; p[1] = v >> 16; p[2] = v >> 8; p[3] = v; }

static int is_vfp(const dbf *d) { return d->ver == 0x30 || d->ver == 0x31 || d->ver == 0x32; }

static void dbf_write_count(dbf *d)
{
    unsigned char h[8];
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    h[0] = d->ver;
    h[1] = (unsigned char)(tm.tm_year % 100);
    h[2] = (unsigned char)(tm.tm_mon + 1);
    h[3] = (unsigned char)tm.tm_mday;
    put_le32(h + 4, (uint32_t)d->nrec);
    pwrite(d->fd, h, 8, 0);
}

static void memo_open(dbf *d)
{
    d->memo_fd = -1;
    d->memo_kind = 0;
    int has_memo = 0;
    for (int i = 0; i < d->nfields; i++) if (d->f[i].type == 'M' || d->f[i].type == 'G' || d->f[i].type == 'P') has_memo = 1;
    if (!has_memo) return;
    char *fpt = sibling(d->path, ".fpt");
    if (exists(fpt)) {
        d->memo_fd = open(fpt, d->readonly ? O_RDONLY : O_RDWR);
        d->memo_kind = 'F';
        unsigned char h[8];
        if (d->memo_fd >= 0 && pread(d->memo_fd, h, 8, 0) == 8) d->memo_block = (h[6] << 8) | h[7];
        if (d->memo_block <= 0) d->memo_block = 64;
    } else {
        char *dbt = sibling(d->path, ".dbt");
        if (exists(dbt)) {
            d->memo_fd = open(dbt, d->readonly ? O_RDONLY : O_RDWR);
            d->memo_kind = 'D';
            d->memo_block = 512;
        }
        free(dbt);
    }
    free(fpt);
}

static dbf *dbf_open(const char *path, int readonly, int exclusive, int *rc)
{
    char real[4096];
    if (!realpath(path, real)) { *rc = fail(AE_FILE_NOT_FOUND, "File not found: %s", path); return NULL; }
    for (dbf *d = g_dbfs; d; d = d->next) if (strcmp(d->path, real) == 0) {
        if (d->readonly && !readonly) {
            /* first opened read-only: a writer needs the file open for writing */
            int fd = open(real, O_RDWR);
            if (fd >= 0 && flock(fd, LOCK_SH | LOCK_NB) == 0) { close(d->fd); d->fd = fd; d->readonly = 0; if (d->memo_fd >= 0) { close(d->memo_fd); memo_open(d); } }
        }
        d->refs++;
        *rc = 0;
        return d;
    }
    int fd = open(real, readonly ? O_RDONLY : O_RDWR);
    if (fd < 0 && !readonly) { fd = open(real, O_RDONLY); readonly = 1; }
    if (fd < 0) { *rc = fail(AE_FILE_OPEN_FAILURE, "Cannot open %s: %s", real, strerror(errno)); return NULL; }
    /* other processes: an exclusive open keeps every other opener out, a shared one keeps out exclusive ones */
    if (flock(fd, (exclusive ? LOCK_EX : LOCK_SH) | LOCK_NB) != 0) { close(fd); *rc = fail(AE_FILE_OPEN_FAILURE, "The table is in use by another program: %s", real); return NULL; }
    unsigned char h[32];
    if (pread(fd, h, 32, 0) != 32) { close(fd); *rc = fail(AE_FILE_OPEN_FAILURE, "Not a table: %s", real); return NULL; }
    dbf *d = calloc(1, sizeof *d);
    d->path = strdup(real);
    d->fd = fd;
    d->readonly = readonly;
    d->ver = h[0];
    d->nrec = le32(h + 4);
    d->hdrlen = le16(h + 8);
    d->reclen = le16(h + 10);
    int maxf = (d->hdrlen - 32) / 32;
    d->f = calloc(maxf > 0 ? maxf : 1, sizeof *d->f);
    unsigned char *fd_buf = malloc(d->hdrlen);
    pread(fd, fd_buf, d->hdrlen, 0);
    int off = 1;
    for (int i = 0; i < maxf; i++) {
        unsigned char *p = fd_buf + 32 + 32 * i;
        if (p[0] == 0x0D) break;
        field *f = &d->f[d->nfields++];
        memcpy(f->name, p, 11);
        f->name[11] = 0;
        f->type = (char)toupper(p[11]);
        f->len = p[16];
        f->dec = p[17];
        if (f->type == 'C' && !is_vfp(d)) { f->len |= p[17] << 8; f->dec = 0; }   /* long character fields */
        f->offset = off;
        off += f->len;
    }
    free(fd_buf);
    d->refs = 1;
    d->version = 1;
    memo_open(d);
    d->next = g_dbfs;
    g_dbfs = d;
    *rc = 0;
    return d;
}

static void dbf_release(dbf *d)
{
    if (--d->refs > 0) return;
    dbf **pp = &g_dbfs;
    while (*pp && *pp != d) pp = &(*pp)->next;
    if (*pp) *pp = d->next;
    close(d->fd);
    if (d->memo_fd >= 0) close(d->memo_fd);
    free(d->path);
    free(d->f);
    free(d->locks);
    free(d);
}

static int field_index(const dbf *d, const char *name, size_t n)
{
    while (n && name[n - 1] == ' ') n--;
    const char *arrow = NULL;
    for (size_t i = 0; i + 1 < n; i++) if (name[i] == '-' && name[i + 1] == '>') arrow = name + i + 2;
    if (arrow) { n -= (size_t)(arrow - name); name = arrow; }
    for (int i = 0; i < d->nfields; i++)
        if (strlen(d->f[i].name) == n && strncasecmp(d->f[i].name, name, n) == 0) return i;
    return -1;
}

static int read_record(const dbf *d, long recno, unsigned char *buf)
{
    if (recno < 1 || recno > d->nrec) { memset(buf, ' ', d->reclen); return -1; }
    off_t pos = (off_t)d->hdrlen + (off_t)(recno - 1) * d->reclen;
    if (pread(d->fd, buf, d->reclen, pos) != d->reclen) { memset(buf, ' ', d->reclen); return -1; }
    return 0;
}

static int write_bytes(dbf *d, long recno, int offset, const void *data, int n)
{
    if (d->readonly) return fail(AE_TABLE_READONLY, "The table is read-only");
    off_t pos = (off_t)d->hdrlen + (off_t)(recno - 1) * d->reclen + offset;
    if (pwrite(d->fd, data, n, pos) != n) return fail(AE_FILE_OPEN_FAILURE, "Write failed: %s", strerror(errno));
    d->version++;
    return 0;
}

static long dbf_append_blank(dbf *d)
{
    unsigned char *r = malloc(d->reclen + 1);
    memset(r, ' ', d->reclen);
    for (int i = 0; i < d->nfields; i++) {
        field *f = &d->f[i];
        if (f->type == 'I' || f->type == 'B' || f->type == 'Y' || f->type == 'T' || (f->type == 'M' && f->len == 4))
            memset(r + f->offset, 0, f->len);
    }
    r[d->reclen] = 0x1A;
    d->nrec++;
    off_t pos = (off_t)d->hdrlen + (off_t)(d->nrec - 1) * d->reclen;
    pwrite(d->fd, r, d->reclen + 1, pos);
    free(r);
    dbf_write_count(d);
    d->version++;
    return d->nrec;
}

/* memo text of a field: a malloc'd buffer and its length */
static char *memo_read(dbf *d, const unsigned char *rec, const field *f, size_t *len)
{
    *len = 0;
    long block = 0;
    if (f->len == 4) block = (long)le32(rec + f->offset);
    else {
        char tmp[16] = "";
        memcpy(tmp, rec + f->offset, f->len < 15 ? f->len : 15);
        block = atol(tmp);
    }
    if (block <= 0 || d->memo_fd < 0) return strdup("");
    if (d->memo_kind == 'F') {
        unsigned char h[8];
        off_t pos = (off_t)block * d->memo_block;
        if (pread(d->memo_fd, h, 8, pos) != 8) return strdup("");
        size_t n = be32(h + 4);
        char *s = malloc(n + 1);
        n = (size_t)pread(d->memo_fd, s, n, pos + 8);
        s[n] = 0;
        *len = n;
        return s;
    }
    /* .dbt: text up to the 0x1A end mark */
    size_t cap = 512, n = 0;
    char *s = malloc(cap + 1);
    off_t pos = (off_t)block * 512;
    for (;;) {
        char chunk[512];
        ssize_t got = pread(d->memo_fd, chunk, 512, pos);
        if (got <= 0) break;
        char *end = memchr(chunk, 0x1A, (size_t)got);
        size_t take = end ? (size_t)(end - chunk) : (size_t)got;
        if (n + take > cap) { cap = (n + take) * 2; s = realloc(s, cap + 1); }
        memcpy(s + n, chunk, take);
        n += take;
        if (end) break;
        pos += got;
    }
    s[n] = 0;
    *len = n;
    return s;
}

/* writes the text as a new memo block and stores its number in the record */
static int memo_write(dbf *d, long recno, const field *f, const char *text, size_t n)
{
    if (d->memo_fd < 0) {
        /* the table has no memo file yet: make the one its kind uses */
        int fox = d->ver != 0x83 && d->ver != 0x03;
        char *p = with_ext(d->path, fox ? ".fpt" : ".dbt");
        d->memo_fd = open(p, O_RDWR | O_CREAT, 0666);
        free(p);
        if (d->memo_fd < 0) return fail(AE_FILE_OPEN_FAILURE, "Cannot create the memo file");
        d->memo_kind = fox ? 'F' : 'D';
        d->memo_block = fox ? 64 : 512;
        unsigned char h[512] = {0};
        if (fox) { put_be32(h, 512 / 64); h[6] = 0; h[7] = 64; }
        else put_le32(h, 1);
        pwrite(d->memo_fd, h, 512, 0);
    }
    unsigned char h[8];
    pread(d->memo_fd, h, 8, 0);
    long block;
    if (d->memo_kind == 'F') {
        block = be32(h);
        unsigned char bh[8];
        put_be32(bh, 1);
        put_be32(bh + 4, (uint32_t)n);
        off_t pos = (off_t)block * d->memo_block;
        pwrite(d->memo_fd, bh, 8, pos);
        pwrite(d->memo_fd, text, n, pos + 8);
        long used = (long)((8 + n + d->memo_block - 1) / d->memo_block);
        put_be32(h, (uint32_t)(block + used));
        pwrite(d->memo_fd, h, 4, 0);
    } else {
        block = le32(h);
        off_t pos = (off_t)block * 512;
        pwrite(d->memo_fd, text, n, pos);
        pwrite(d->memo_fd, "\x1a\x1a", 2, pos + n);
        long used = (long)((n + 2 + 511) / 512);
        put_le32(h, (uint32_t)(block + used));
        pwrite(d->memo_fd, h, 4, 0);
    }
    unsigned char val[16];
    if (f->len == 4) put_le32(val, n ? (uint32_t)block : 0);
    else {
        char tmp[32];
        if (n) snprintf(tmp, sizeof tmp, "%*ld", f->len, block); else snprintf(tmp, sizeof tmp, "%*s", f->len, "");
        memcpy(val, tmp, f->len);
    }
    return write_bytes(d, recno, f->offset, val, f->len);
}

/* ---------- dates ---------- */

/* "YYYYMMDD" to text in the client's date format (AdsSetDateFormat) */
static void format_date(const char *ymd, char *out)
{
    const char *f = g_datefmt;
    char *o = out;
    int blank = 1;
    for (int i = 0; i < 8; i++) if (ymd[i] != ' ' && ymd[i] != 0) blank = 0;
    while (*f) {
        if (!strncasecmp(f, "CCYY", 4) || !strncasecmp(f, "YYYY", 4)) { memcpy(o, blank ? "    " : ymd, 4); o += 4; f += 4; }
        else if (!strncasecmp(f, "YY", 2)) { memcpy(o, blank ? "  " : ymd + 2, 2); o += 2; f += 2; }
        else if (!strncasecmp(f, "MM", 2)) { memcpy(o, blank ? "  " : ymd + 4, 2); o += 2; f += 2; }
        else if (!strncasecmp(f, "DD", 2)) { memcpy(o, blank ? "  " : ymd + 6, 2); o += 2; f += 2; }
        else { *o++ = blank ? ' ' : *f; f++; }
    }
    *o = 0;
}

/* text in the client's date format (or YYYYMMDD digits) to "YYYYMMDD"; 0 when it isn't a date */
static int parse_date(const char *s, size_t n, char *ymd)
{
    size_t i = 0;
    while (i < n && s[i] == ' ') i++;
    if (i == n) { memcpy(ymd, "        ", 8); ymd[8] = 0; return 1; }
    int y = -1, m = -1, d = -1;
    int digits = 1;
    for (size_t k = 0; k < n; k++) if (!isdigit((unsigned char)s[k]) && s[k] != ' ') digits = 0;
    if (digits && n >= 8 && isdigit((unsigned char)s[0])) {
        sscanf(s, "%4d%2d%2d", &y, &m, &d);
    } else {
        const char *f = g_datefmt;
        size_t p = 0;
        while (*f && p <= n) {
            int w = 0, *dst = NULL;
            if (!strncasecmp(f, "CCYY", 4) || !strncasecmp(f, "YYYY", 4)) { w = 4; dst = &y; f += 4; }
            else if (!strncasecmp(f, "YY", 2)) { w = 2; dst = &y; f += 2; }
            else if (!strncasecmp(f, "MM", 2)) { w = 2; dst = &m; f += 2; }
            else if (!strncasecmp(f, "DD", 2)) { w = 2; dst = &d; f += 2; }
            else { f++; p++; continue; }
            int v = 0, k = 0;
            while (k < w && p < n && isdigit((unsigned char)s[p])) v = v * 10 + (s[p++] - '0'), k++;
            if (!k) return 0;
            if (dst == &y && w == 2) v += (v < g_epoch % 100) ? (g_epoch / 100 + 1) * 100 : (g_epoch / 100) * 100;
            *dst = v;
        }
    }
    if (y < 0 || m < 1 || m > 12 || d < 1 || d > 31) return 0;
    snprintf(ymd, 9, "%04d%02d%02d", y % 10000, m, d);
    return 1;
}

static long ymd_to_julian(const char *ymd)
{
    int y, m, d;
    if (sscanf(ymd, "%4d%2d%2d", &y, &m, &d) != 3) return 0;
    int a = (14 - m) / 12, yy = y + 4800 - a, mm = m + 12 * a - 3;
    return d + (153 * mm + 2) / 5 + 365L * yy + yy / 4 - yy / 100 + yy / 400 - 32045;
}

static void julian_to_ymd(long j, char *ymd)
{
    if (j <= 0) { strcpy(ymd, "        "); return; }
    long a = j + 32044, b = (4 * a + 3) / 146097, c = a - 146097 * b / 4;
    long d = (4 * c + 3) / 1461, e = c - 1461 * d / 4, m = (5 * e + 2) / 153;
    char tmp[48];
    snprintf(tmp, sizeof tmp, "%04d%02d%02d", (int)((100 * b + d - 4800 + m / 10) % 10000), (int)((e - (153 * m + 2) / 5 + 1) % 100), (int)((m + 3 - 12 * (m / 10)) % 100));
    memcpy(ymd, tmp, 8);
    ymd[8] = 0;
}

/* ---------- expressions (xBase index keys and filters, and SQL conditions) ---------- */

typedef struct V { char t; double n; const char *s; int len; } V;   /* t: C N D L */

static char *g_arena;
static size_t g_arena_top, g_arena_cap;

static char *aralloc(size_t n)
{
    if (g_arena_top + n + 1 > g_arena_cap) {
        /* earlier values stay valid: a bigger arena is a new block, the old one is kept */
        g_arena_cap = (g_arena_cap + n + 1) * 2 + 65536;
        g_arena = malloc(g_arena_cap);
        g_arena_top = 0;
    }
    char *p = g_arena + g_arena_top;
    g_arena_top += n + 1;
    return p;
}

static V vstr(const char *s, int n) { V v = {'C', 0, s, n}; return v; }
static V vnum(double n) { V v = {'N', n, NULL, 0}; return v; }
static V vlog(int b) { V v = {'L', b ? 1 : 0, NULL, 0}; return v; }

enum { N_NUM, N_STR, N_LOG, N_FIELD, N_FUNC, N_BIN, N_NOT, N_NEG, N_IN, N_LIKE, N_BETWEEN, N_ISNULL };

typedef struct node {
    int kind, op;              /* op: one of the operator codes below */
    double num;
    char *str;
    int len, fld;
    char fn[16];
    struct node **args;
    int nargs;
} node;

enum { OP_OR = 1, OP_AND, OP_EQ, OP_EXACT, OP_NE, OP_LT, OP_GT, OP_LE, OP_GE, OP_IN_STR, OP_ADD, OP_SUB, OP_MUL, OP_DIV };

typedef struct parser {
    const char *p;
    const dbf *d;
    int sql, err;
    char errtext[128];
} parser;

static node *mknode(int kind)
{
    node *n = calloc(1, sizeof *n);
    n->kind = kind;
    n->fld = -1;
    return n;
}

static void addarg(node *n, node *a)
{
    n->args = realloc(n->args, (n->nargs + 1) * sizeof *n->args);
    n->args[n->nargs++] = a;
}

static void free_node(node *n)
{
    if (!n) return;
    for (int i = 0; i < n->nargs; i++) free_node(n->args[i]);
    free(n->args);
    free(n->str);
    free(n);
}

static void skipws(parser *ps) { while (*ps->p && isspace((unsigned char)*ps->p)) ps->p++; }

/* a keyword (.AND., AND, ...) at the cursor; consumed when it matches */
static int kw(parser *ps, const char *word)
{
    skipws(ps);
    size_t n = strlen(word);
    if (strncasecmp(ps->p, word, n) != 0) return 0;
    if (isalpha((unsigned char)word[n - 1]) && (isalnum((unsigned char)ps->p[n]) || ps->p[n] == '_')) return 0;
    ps->p += n;
    return 1;
}

static node *parse_or(parser *ps);

static node *perr(parser *ps, const char *what)
{
    if (!ps->err) { ps->err = 1; snprintf(ps->errtext, sizeof ps->errtext, "%s near '%.20s'", what, ps->p); }
    return NULL;
}

static node *parse_primary(parser *ps)
{
    skipws(ps);
    const char *p = ps->p;
    if (!*p) return perr(ps, "Unexpected end");
    if (*p == '(') {
        ps->p++;
        node *n = parse_or(ps);
        skipws(ps);
        if (*ps->p != ')') return perr(ps, "Missing )");
        ps->p++;
        return n;
    }
    if (*p == '\'' || (*p == '"' && !ps->sql)) {
        char q = *p++;
        char *buf = malloc(strlen(p) + 1);
        int n = 0;
        for (;;) {
            if (!*p) { free(buf); return perr(ps, "Unterminated string"); }
            if (*p == q) { if (ps->sql && p[1] == q) { buf[n++] = q; p += 2; continue; } p++; break; }
            buf[n++] = *p++;
        }
        node *r = mknode(N_STR);
        r->str = buf;
        r->len = n;
        ps->p = p;
        return r;
    }
    if (isdigit((unsigned char)*p) || (*p == '.' && isdigit((unsigned char)p[1]))) {
        node *r = mknode(N_NUM);
        r->num = strtod(p, (char **)&ps->p);
        return r;
    }
    if (kw(ps, ".T.") || kw(ps, ".Y.")) { node *r = mknode(N_LOG); r->num = 1; return r; }
    if (kw(ps, ".F.") || kw(ps, ".N.")) { node *r = mknode(N_LOG); r->num = 0; return r; }
    if (ps->sql && (kw(ps, "TRUE"))) { node *r = mknode(N_LOG); r->num = 1; return r; }
    if (ps->sql && (kw(ps, "FALSE"))) { node *r = mknode(N_LOG); r->num = 0; return r; }
    /* a name: a field, alias->field, [field], "field" (SQL) or a function */
    char name[128];
    int n = 0;
    if (*p == '[' || *p == '"') {
        char close = *p == '[' ? ']' : '"';
        p++;
        while (*p && *p != close && n < 127) name[n++] = *p++;
        if (*p) p++;
    } else if (isalpha((unsigned char)*p) || *p == '_') {
        while ((isalnum((unsigned char)*p) || *p == '_') && n < 127) name[n++] = *p++;
        while (1) {
            if (p[0] == '-' && p[1] == '>') { p += 2; n = 0; }
            else if (ps->sql && p[0] == '.' && (isalpha((unsigned char)p[1]) || p[1] == '[' || p[1] == '_')) { p++; n = 0; if (*p == '[') p++; }
            else break;
            while ((isalnum((unsigned char)*p) || *p == '_') && n < 127) name[n++] = *p++;
            if (*p == ']') p++;
        }
    } else return perr(ps, "Unexpected character");
    name[n] = 0;
    ps->p = p;
    skipws(ps);
    if (*ps->p == '(') {
        ps->p++;
        node *r = mknode(N_FUNC);
        snprintf(r->fn, sizeof r->fn, "%.15s", name);
        for (char *c = r->fn; *c; c++) *c = (char)toupper((unsigned char)*c);
        skipws(ps);
        if (*ps->p == ')') { ps->p++; return r; }
        for (;;) {
            node *a = parse_or(ps);
            if (!a) { free_node(r); return NULL; }
            addarg(r, a);
            skipws(ps);
            if (*ps->p == ',') { ps->p++; continue; }
            if (ps->sql && r->nargs && !strcmp(r->fn, "SUBSTRING") && (kw(ps, "FROM") || kw(ps, "FOR"))) continue;
            if (*ps->p == ')') { ps->p++; break; }
            free_node(r);
            return perr(ps, "Missing ) after arguments");
        }
        return r;
    }
    node *r = mknode(N_FIELD);
    r->fld = ps->d ? field_index(ps->d, name, strlen(name)) : -1;
    r->str = strdup(name);
    if (r->fld < 0) {
        if (ps->sql && !strcasecmp(name, "NULL")) { r->kind = N_STR; r->len = 0; return r; }
        if (!strcasecmp(name, "ROWID") || !strcasecmp(name, "RECNO")) { r->kind = N_FUNC; strcpy(r->fn, "RECNO"); return r; }
        free_node(r);
        return perr(ps, "Unknown field");
    }
    return r;
}

static node *parse_unary(parser *ps)
{
    skipws(ps);
    if (*ps->p == '-') { ps->p++; node *n = mknode(N_NEG); node *a = parse_unary(ps); if (!a) { free_node(n); return NULL; } addarg(n, a); return n; }
    if (*ps->p == '+') { ps->p++; return parse_unary(ps); }
    return parse_primary(ps);
}

static node *bin(int op, node *a, node *b)
{
    if (!a || !b) { free_node(a); free_node(b); return NULL; }
    node *n = mknode(N_BIN);
    n->op = op;
    addarg(n, a);
    addarg(n, b);
    return n;
}

static node *parse_mul(parser *ps)
{
    node *a = parse_unary(ps);
    while (a) {
        skipws(ps);
        if (*ps->p == '*') { ps->p++; a = bin(OP_MUL, a, parse_unary(ps)); }
        else if (*ps->p == '/') { ps->p++; a = bin(OP_DIV, a, parse_unary(ps)); }
        else break;
    }
    return a;
}

static node *parse_add(parser *ps)
{
    node *a = parse_mul(ps);
    while (a) {
        skipws(ps);
        if (*ps->p == '+') { ps->p++; a = bin(OP_ADD, a, parse_mul(ps)); }
        else if (*ps->p == '-' && ps->p[1] != '>') { ps->p++; a = bin(OP_SUB, a, parse_mul(ps)); }
        else if (ps->sql && ps->p[0] == '|' && ps->p[1] == '|') { ps->p += 2; a = bin(OP_ADD, a, parse_mul(ps)); }
        else break;
    }
    return a;
}

static node *parse_cmp(parser *ps)
{
    node *a = parse_add(ps);
    if (!a) return NULL;
    skipws(ps);
    const char *p = ps->p;
    int op = 0, w = 0;
    if (p[0] == '=' && p[1] == '=') op = OP_EXACT, w = 2;
    else if (p[0] == '<' && p[1] == '>') op = OP_NE, w = 2;
    else if (p[0] == '!' && p[1] == '=') op = OP_NE, w = 2;
    else if (p[0] == '<' && p[1] == '=') op = OP_LE, w = 2;
    else if (p[0] == '>' && p[1] == '=') op = OP_GE, w = 2;
    else if (p[0] == '=') op = OP_EQ, w = 1;
    else if (p[0] == '#') op = OP_NE, w = 1;
    else if (p[0] == '<') op = OP_LT, w = 1;
    else if (p[0] == '>') op = OP_GT, w = 1;
    else if (p[0] == '$') op = OP_IN_STR, w = 1;
    if (op) { ps->p += w; return bin(op, a, parse_add(ps)); }
    if (ps->sql) {
        int neg = 0;
        const char *save = ps->p;
        if (kw(ps, "NOT")) neg = 1;
        node *r = NULL;
        if (kw(ps, "IN")) {
            skipws(ps);
            if (*ps->p != '(') { free_node(a); return perr(ps, "Missing ( after IN"); }
            ps->p++;
            r = mknode(N_IN);
            addarg(r, a);
            for (;;) {
                node *x = parse_add(ps);
                if (!x) { free_node(r); return NULL; }
                addarg(r, x);
                skipws(ps);
                if (*ps->p == ',') { ps->p++; continue; }
                if (*ps->p == ')') { ps->p++; break; }
                free_node(r);
                return perr(ps, "Missing ) after IN list");
            }
        } else if (kw(ps, "LIKE")) {
            r = mknode(N_LIKE);
            addarg(r, a);
            node *x = parse_add(ps);
            if (!x) { free_node(r); return NULL; }
            addarg(r, x);
        } else if (kw(ps, "BETWEEN")) {
            r = mknode(N_BETWEEN);
            addarg(r, a);
            node *lo = parse_add(ps);
            if (!lo || !kw(ps, "AND")) { free_node(lo); free_node(r); return perr(ps, "Bad BETWEEN"); }
            addarg(r, lo);
            node *hi = parse_add(ps);
            if (!hi) { free_node(r); return NULL; }
            addarg(r, hi);
        } else if (!neg && kw(ps, "IS")) {
            int isnot = kw(ps, "NOT");
            if (!kw(ps, "NULL")) { free_node(a); return perr(ps, "Bad IS"); }
            r = mknode(N_ISNULL);
            addarg(r, a);
            if (isnot) { node *n = mknode(N_NOT); addarg(n, r); r = n; }
        } else { ps->p = save; return a; }
        if (neg) { node *n = mknode(N_NOT); addarg(n, r); r = n; }
        return r;
    }
    return a;
}

static node *parse_not(parser *ps)
{
    skipws(ps);
    if (kw(ps, ".NOT.") || kw(ps, "NOT") || (ps->p[0] == '!' && ps->p[1] != '=' && (ps->p++, 1))) {
        node *n = mknode(N_NOT);
        node *a = parse_not(ps);
        if (!a) { free_node(n); return NULL; }
        addarg(n, a);
        return n;
    }
    return parse_cmp(ps);
}

static node *parse_and(parser *ps)
{
    node *a = parse_not(ps);
    while (a && (kw(ps, ".AND.") || kw(ps, "AND"))) a = bin(OP_AND, a, parse_not(ps));
    return a;
}

static node *parse_or(parser *ps)
{
    node *a = parse_and(ps);
    while (a && (kw(ps, ".OR.") || kw(ps, "OR"))) a = bin(OP_OR, a, parse_and(ps));
    return a;
}

/* parses a whole expression over the table's fields; NULL (and the reason) when it can't */
static node *parse_expr(const char *text, const dbf *d, int sql)
{
    parser ps = {text, d, sql, 0, ""};
    node *n = parse_or(&ps);
    skipws(&ps);
    if (n && *ps.p) { free_node(n); n = perr(&ps, "Unexpected text"); }
    if (!n) fail(AE_INVALID_EXPRESSION, "Invalid expression (%s): %s", ps.errtext, text);
    return n;
}

typedef struct ectx { dbf *d; const unsigned char *rec; long recno; } ectx;

static V eval(const node *n, const ectx *c);

static double num_of(V v)
{
    if (v.t == 'N' || v.t == 'L') return v.n;
    if (v.t == 'D') return (double)ymd_to_julian(v.s);
    char tmp[64];
    int k = v.len < 63 ? v.len : 63;
    memcpy(tmp, v.s, k);
    tmp[k] = 0;
    return atof(tmp);
}

static V field_value(const ectx *c, int fi)
{
    const field *f = &c->d->f[fi];
    const unsigned char *p = c->rec + f->offset;
    switch (f->type) {
    case 'N': case 'F': {
        char tmp[64];
        int k = f->len < 63 ? f->len : 63;
        memcpy(tmp, p, k);
        tmp[k] = 0;
        return vnum(atof(tmp));
    }
    case 'I': return vnum((int32_t)le32(p));
    case 'B': { double x; memcpy(&x, p, 8); return vnum(x); }
    case 'Y': { int64_t x; memcpy(&x, p, 8); return vnum(x / 10000.0); }
    case 'L': return vlog(*p == 'T' || *p == 't' || *p == 'Y' || *p == 'y');
    case 'D': { char *s = aralloc(8); memcpy(s, p, 8); V v = {'D', 0, s, 8}; return v; }
    case 'M': {
        size_t n;
        char *m = memo_read(c->d, c->rec, f, &n);
        char *s = aralloc(n);
        memcpy(s, m, n);
        free(m);
        return vstr(s, (int)n);
    }
    default: return vstr((const char *)p, f->len);
    }
}

static int str_cmp(const char *a, int la, const char *b, int lb)
{
    int n = la < lb ? la : lb;
    int r = memcmp(a, b, n);
    if (r) return r;
    for (int i = n; i < la; i++) if (a[i] != ' ') return (unsigned char)a[i] - ' ';
    for (int i = n; i < lb; i++) if (b[i] != ' ') return ' ' - (unsigned char)b[i];
    return 0;
}

static int vcmp(V a, V b)
{
    if (a.t == 'C' || b.t == 'C' || (a.t == 'D' && b.t == 'D')) {
        if (a.t == 'N' || b.t == 'N') { double x = num_of(a), y = num_of(b); return x < y ? -1 : x > y; }
        return str_cmp(a.s, a.len, b.s, b.len);
    }
    double x = num_of(a), y = num_of(b);
    return x < y ? -1 : x > y;
}

static int rtrim_len(const char *s, int n) { while (n > 0 && s[n - 1] == ' ') n--; return n; }

/* '=': xBase compares the left text for the length of the right one; SQL ignores trailing blanks */
static int veq(V a, V b, int sql, int exact)
{
    if (a.t == 'C' && b.t == 'C') {
        if (sql || exact) { int la = rtrim_len(a.s, a.len), lb = rtrim_len(b.s, b.len); return la == lb && !memcmp(a.s, b.s, la); }
        if (b.len > a.len) return str_cmp(a.s, a.len, b.s, b.len) == 0;
        return memcmp(a.s, b.s, b.len) == 0;
    }
    return vcmp(a, b) == 0;
}

static int truth(V v) { return v.t == 'L' ? v.n != 0 : v.t == 'N' ? v.n != 0 : v.len > 0; }

static V str_of(V v, int len, int dec)
{
    if (v.t == 'C') return v;
    if (v.t == 'D') return vstr(v.s, 8);
    if (v.t == 'L') return vstr(v.n ? "T" : "F", 1);
    char *s = aralloc(64);
    int n = snprintf(s, 64, "%*.*f", len, dec, v.n);
    if (n > len && len > 0) { memset(s, '*', len); n = len; }
    return vstr(s, n);
}

static int like_match(const char *s, int ns, const char *p, int np)
{
    if (np == 0) return ns == 0;
    if (*p == '%') { for (int i = 0; i <= ns; i++) if (like_match(s + i, ns - i, p + 1, np - 1)) return 1; return 0; }
    if (ns == 0) return 0;
    if (*p == '_' || toupper((unsigned char)*p) == toupper((unsigned char)*s)) return like_match(s + 1, ns - 1, p + 1, np - 1);
    return 0;
}

static int g_eval_sql;

static V eval_func(const node *n, const ectx *c)
{
    const char *f = n->fn;
    V a[4] = {{0}};
    int na = n->nargs;
    if (!strcmp(f, "IIF") || !strcmp(f, "IF")) {
        if (na < 3) return vstr("", 0);
        return truth(eval(n->args[0], c)) ? eval(n->args[1], c) : eval(n->args[2], c);
    }
    for (int i = 0; i < na && i < 4; i++) a[i] = eval(n->args[i], c);
    if (!strcmp(f, "DELETED")) return vlog(c->rec[0] == '*');
    if (!strcmp(f, "RECNO")) return vnum((double)c->recno);
    if (!strcmp(f, "UPPER") || !strcmp(f, "UCASE") || !strcmp(f, "LOWER") || !strcmp(f, "LCASE")) {
        V s = str_of(a[0], 0, 0);
        char *o = aralloc(s.len);
        int up = f[0] == 'U';
        for (int i = 0; i < s.len; i++) o[i] = (char)(up ? toupper((unsigned char)s.s[i]) : tolower((unsigned char)s.s[i]));
        return vstr(o, s.len);
    }
    if (!strcmp(f, "STR")) {
        int len = na > 1 ? (int)num_of(a[1]) : 10, dec = na > 2 ? (int)num_of(a[2]) : 0;
        return str_of(vnum(num_of(a[0])), len, dec);
    }
    if (!strcmp(f, "STRZERO")) {
        int len = na > 1 ? (int)num_of(a[1]) : 10, dec = na > 2 ? (int)num_of(a[2]) : 0;
        char *s = aralloc(64);
        int k = snprintf(s, 64, "%0*.*f", len, dec, num_of(a[0]));
        return vstr(s, k);
    }
    if (!strcmp(f, "DTOS")) { if (a[0].t == 'D') return vstr(a[0].s, 8); return vstr("        ", 8); }
    if (!strcmp(f, "DTOC")) { char *s = aralloc(32); format_date(a[0].t == 'D' ? a[0].s : "        ", s); return vstr(s, (int)strlen(s)); }
    if (!strcmp(f, "CTOD") || !strcmp(f, "STOD")) {
        char *s = aralloc(9);
        if (!parse_date(a[0].s ? a[0].s : "", a[0].len, s)) strcpy(s, "        ");
        V v = {'D', 0, s, 8};
        return v;
    }
    if (!strcmp(f, "DATE") || !strcmp(f, "CURDATE") || !strcmp(f, "TODAY")) {
        char *s = aralloc(9);
        time_t t = time(NULL);
        strftime(s, 9, "%Y%m%d", localtime(&t));
        V v = {'D', 0, s, 8};
        return v;
    }
    if (!strcmp(f, "YEAR") || !strcmp(f, "MONTH") || !strcmp(f, "DAY")) {
        if (a[0].t != 'D') return vnum(0);
        char t[5] = {0};
        if (f[0] == 'Y') memcpy(t, a[0].s, 4); else memcpy(t, a[0].s + (f[0] == 'M' ? 4 : 6), 2);
        return vnum(atoi(t));
    }
    if (!strcmp(f, "LEFT") || !strcmp(f, "RIGHT")) {
        V s = str_of(a[0], 0, 0);
        int k = (int)num_of(a[1]);
        if (k < 0) k = 0;
        if (k > s.len) k = s.len;
        return f[0] == 'L' ? vstr(s.s, k) : vstr(s.s + s.len - k, k);
    }
    if (!strcmp(f, "SUBSTR") || !strcmp(f, "SUBSTRING")) {
        V s = str_of(a[0], 0, 0);
        int st = (int)num_of(a[1]) - 1, k = na > 2 ? (int)num_of(a[2]) : s.len;
        if (st < 0) st = 0;
        if (st > s.len) st = s.len;
        if (k < 0) k = 0;
        if (st + k > s.len) k = s.len - st;
        return vstr(s.s + st, k);
    }
    if (!strcmp(f, "TRIM") || !strcmp(f, "RTRIM") || !strcmp(f, "LTRIM") || !strcmp(f, "ALLTRIM")) {
        V s = str_of(a[0], 0, 0);
        const char *p = s.s;
        int k = s.len;
        if (f[0] != 'R' && strcmp(f, "TRIM")) while (k && *p == ' ') p++, k--;
        if (f[0] != 'L') k = rtrim_len(p, k);
        return vstr(p, k);
    }
    if (!strcmp(f, "EMPTY")) {
        if (a[0].t == 'C' || a[0].t == 'D') return vlog(rtrim_len(a[0].s, a[0].len) == 0);
        return vlog(a[0].n == 0);
    }
    if (!strcmp(f, "VAL")) return vnum(num_of(a[0]));
    if (!strcmp(f, "SPACE")) { int k = (int)num_of(a[0]); if (k < 0) k = 0; char *s = aralloc(k); memset(s, ' ', k); return vstr(s, k); }
    if (!strcmp(f, "LEN") || !strcmp(f, "LENGTH")) return vnum(a[0].t == 'C' ? (g_eval_sql ? rtrim_len(a[0].s, a[0].len) : a[0].len) : 0);
    if (!strcmp(f, "PADL") || !strcmp(f, "PADR")) {
        V s = str_of(a[0], 0, 0);
        int k = (int)num_of(a[1]);
        if (k < 0) k = 0;
        char *o = aralloc(k);
        memset(o, ' ', k);
        int m = s.len < k ? s.len : k;
        if (f[3] == 'R') memcpy(o, s.s, m); else memcpy(o + k - m, s.s + s.len - m, m);
        return vstr(o, k);
    }
    if (!strcmp(f, "AT")) {
        V x = str_of(a[0], 0, 0), y = str_of(a[1], 0, 0);
        for (int i = 0; x.len && i + x.len <= y.len; i++) if (!memcmp(y.s + i, x.s, x.len)) return vnum(i + 1);
        return vnum(0);
    }
    if (!strcmp(f, "ABS")) return vnum(fabs(num_of(a[0])));
    if (!strcmp(f, "INT")) return vnum(trunc(num_of(a[0])));
    if (!strcmp(f, "ROUND")) { double m = pow(10, na > 1 ? num_of(a[1]) : 0); return vnum(round(num_of(a[0]) * m) / m); }
    return vstr("", 0);
}

static V eval(const node *n, const ectx *c)
{
    switch (n->kind) {
    case N_NUM: return vnum(n->num);
    case N_STR: return vstr(n->str, n->len);
    case N_LOG: return vlog(n->num != 0);
    case N_FIELD: return field_value(c, n->fld);
    case N_FUNC: return eval_func(n, c);
    case N_NEG: return vnum(-num_of(eval(n->args[0], c)));
    case N_NOT: return vlog(!truth(eval(n->args[0], c)));
    case N_ISNULL: { V v = eval(n->args[0], c); return vlog(v.t == 'C' ? rtrim_len(v.s, v.len) == 0 : v.t == 'D' ? rtrim_len(v.s, 8) == 0 : 0); }
    case N_IN: {
        V v = eval(n->args[0], c);
        for (int i = 1; i < n->nargs; i++) if (veq(v, eval(n->args[i], c), 1, 1)) return vlog(1);
        return vlog(0);
    }
    case N_LIKE: {
        V v = str_of(eval(n->args[0], c), 0, 0), p = str_of(eval(n->args[1], c), 0, 0);
        return vlog(like_match(v.s, rtrim_len(v.s, v.len), p.s, p.len));
    }
    case N_BETWEEN: {
        V v = eval(n->args[0], c);
        return vlog(vcmp(v, eval(n->args[1], c)) >= 0 && vcmp(v, eval(n->args[2], c)) <= 0);
    }
    case N_BIN: break;
    }
    if (n->op == OP_AND) return vlog(truth(eval(n->args[0], c)) && truth(eval(n->args[1], c)));
    if (n->op == OP_OR) return vlog(truth(eval(n->args[0], c)) || truth(eval(n->args[1], c)));
    V a = eval(n->args[0], c), b = eval(n->args[1], c);
    switch (n->op) {
    case OP_EQ: return vlog(veq(a, b, g_eval_sql, 0));
    case OP_EXACT: return vlog(veq(a, b, g_eval_sql, 1));
    case OP_NE: return vlog(!veq(a, b, g_eval_sql, g_eval_sql));
    case OP_LT: return vlog(vcmp(a, b) < 0);
    case OP_GT: return vlog(vcmp(a, b) > 0);
    case OP_LE: return vlog(vcmp(a, b) <= 0);
    case OP_GE: return vlog(vcmp(a, b) >= 0);
    case OP_IN_STR: {
        V x = str_of(a, 0, 0), y = str_of(b, 0, 0);
        if (!x.len) return vlog(1);
        for (int i = 0; i + x.len <= y.len; i++) if (!memcmp(y.s + i, x.s, x.len)) return vlog(1);
        return vlog(0);
    }
    case OP_ADD:
        if (a.t == 'C' || b.t == 'C') {
            V x = str_of(a, 0, 0), y = str_of(b, 0, 0);
            char *s = aralloc(x.len + y.len);
            memcpy(s, x.s, x.len);
            memcpy(s + x.len, y.s, y.len);
            return vstr(s, x.len + y.len);
        }
        if (a.t == 'D') { char *s = aralloc(9); julian_to_ymd(ymd_to_julian(a.s) + (long)b.n, s); V v = {'D', 0, s, 8}; return v; }
        return vnum(a.n + b.n);
    case OP_SUB:
        if (a.t == 'C' || b.t == 'C') {
            /* xBase '-': the left text's trailing blanks move to the end */
            V x = str_of(a, 0, 0), y = str_of(b, 0, 0);
            int k = rtrim_len(x.s, x.len);
            char *s = aralloc(x.len + y.len);
            memcpy(s, x.s, k);
            memcpy(s + k, y.s, y.len);
            memset(s + k + y.len, ' ', x.len - k);
            return vstr(s, x.len + y.len);
        }
        if (a.t == 'D' && b.t == 'D') return vnum((double)(ymd_to_julian(a.s) - ymd_to_julian(b.s)));
        return vnum(num_of(a) - num_of(b));
    case OP_MUL: return vnum(num_of(a) * num_of(b));
    case OP_DIV: { double y = num_of(b); return vnum(y == 0 ? 0 : num_of(a) / y); }
    }
    return vlog(0);
}

static void arena_reset(void) { g_arena_top = 0; }

/* ---------- connections, tables, indexes ---------- */

typedef struct conn { intptr_t h; char *path; int type; } conn;

typedef struct key { char t; double n; char *s; int len; } key;

struct table;

typedef struct index_t {
    intptr_t h;
    struct table *t;
    char *file;
    char tag[64];
    char *expr, *cond;
    int options;
    node *kx, *kc;
    char *top, *bot;
    int ntop, nbot, has_top, has_bot;
    long version, n;
    long *recs;
    key *keys;
} index_t;

typedef struct table {
    intptr_t h, conn, stmt;
    int kind, type, options;
    dbf *d;
    char alias[64];
    long recno;
    int eof, bof, found;
    unsigned char *rec;
    index_t **ix;
    int nix;
    index_t *order, *loc_order;        /* the last order a seek used; the order of the last locate */
    node *filter, *aof, *loc;
    char *filter_text, *aof_text;
    int loc_fwd;
    char *temp_path;
    long at_pos, at_version;          /* where the last move left the record in at_order */
    struct index_t *at_order;
    struct table *next;
} table;

typedef struct stmt { intptr_t h, conn; char *sql; int table_type; } stmt;

static table *g_tables;

/* the table behind a table, cursor or index handle (and the index, when it is one) */
static table *tab_of(intptr_t h, index_t **x)
{
    if (x) *x = NULL;
    if (h <= 0 || h >= g_nhandles || !g_handles[h]) return NULL;
    if (g_htype[h] == H_TABLE || g_htype[h] == H_CURSOR) return g_handles[h];
    if (g_htype[h] == H_INDEX) { index_t *i = g_handles[h]; if (x) *x = i; return i->t; }
    return NULL;
}

#define TABLE_OR_FAIL(t, h) table *t = tab_of(h, NULL); if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle %ld", (long)(h))

static void load(table *t)
{
    if (t->eof || t->recno < 1 || t->recno > t->d->nrec) memset(t->rec, ' ', t->d->reclen);
    else read_record(t->d, t->recno, t->rec);
}

static ectx ctx_of(table *t) { ectx c = {t->d, t->rec, t->recno}; return c; }

static void key_of(index_t *x, table *t, key *k)
{
    arena_reset();
    ectx c = ctx_of(t);
    V v = eval(x->kx, &c);
    k->t = v.t == 'N' || v.t == 'L' ? 'N' : 'C';
    k->n = num_of(v);
    if (k->t == 'C') { k->s = malloc(v.len + 1); memcpy(k->s, v.s, v.len); k->s[v.len] = 0; k->len = v.len; }
    else { k->s = NULL; k->len = 0; }
}

static int kcmp(const key *a, const key *b)
{
    if (a->t == 'N' && b->t == 'N') return a->n < b->n ? -1 : a->n > b->n;
    return str_cmp(a->s ? a->s : "", a->len, b->s ? b->s : "", b->len);
}

static index_t *g_sorting;
static int sort_cmp(const void *pa, const void *pb)
{
    long i = *(const long *)pa, j = *(const long *)pb;
    int r = kcmp(&g_sorting->keys[i], &g_sorting->keys[j]);
    if (g_sorting->options & 8) r = -r;
    if (!r) r = g_sorting->recs[i] < g_sorting->recs[j] ? -1 : 1;
    return r;
}

/* the index order: keys computed from the expression for every record, sorted */
static void ix_build(index_t *x)
{
    table *t = x->t;
    dbf *d = t->d;
    if (x->recs && x->version == d->version) return;
    for (long i = 0; i < x->n; i++) free(x->keys[i].s);
    free(x->recs);
    free(x->keys);
    long n = d->nrec;
    long *recs = malloc((n + 1) * sizeof *recs);
    key *keys = malloc((n + 1) * sizeof *keys);
    unsigned char *save = malloc(d->reclen);
    memcpy(save, t->rec, d->reclen);
    long saved = t->recno;
    long m = 0;
    for (long r = 1; r <= n; r++) {
        read_record(d, r, t->rec);
        t->recno = r;
        if (x->kc) { arena_reset(); ectx c = ctx_of(t); if (!truth(eval(x->kc, &c))) continue; }
        recs[m] = r;
        key_of(x, t, &keys[m]);
        m++;
    }
    memcpy(t->rec, save, d->reclen);
    t->recno = saved;
    free(save);
    /* sort positions, then lay keys and records out in that order */
    long *ord = malloc((m + 1) * sizeof *ord);
    for (long i = 0; i < m; i++) ord[i] = i;
    x->recs = recs;
    x->keys = keys;
    g_sorting = x;
    qsort(ord, m, sizeof *ord, sort_cmp);
    long *r2 = malloc((m + 1) * sizeof *r2);
    key *k2 = malloc((m + 1) * sizeof *k2);
    for (long i = 0; i < m; i++) { r2[i] = recs[ord[i]]; k2[i] = keys[ord[i]]; }
    free(ord);
    free(recs);
    free(keys);
    x->recs = r2;
    x->keys = k2;
    x->n = m;
    x->version = d->version;
}

/* compares a key with a seek or scope value over the value's length */
static int pcmp(const key *k, const char *v, int n, int datatype)
{
    if (k->t == 'N') {
        double y;
        if (datatype == 4 && n >= 8) memcpy(&y, v, 8);
        else { char tmp[64]; int m = n < 63 ? n : 63; memcpy(tmp, v, m); tmp[m] = 0; y = atof(tmp); }
        return k->n < y ? -1 : k->n > y;
    }
    int m = k->len < n ? k->len : n;
    int r = memcmp(k->s, v, m);
    if (r) return r;
    if (k->len < n) { for (int i = m; i < n; i++) if (v[i] != ' ') return ' ' - (unsigned char)v[i]; }
    return 0;
}

static int in_scope(index_t *x, long pos)
{
    int desc = x->options & 8;
    if (x->has_top) { int r = pcmp(&x->keys[pos], x->top, x->ntop, 2); if (desc ? r > 0 : r < 0) return 0; }
    if (x->has_bot) { int r = pcmp(&x->keys[pos], x->bot, x->nbot, 2); if (desc ? r < 0 : r > 0) return 0; }
    return 1;
}

/* the record at t->recno passes the deleted setting, the filter and the optimized filter */
static int record_visible(table *t)
{
    if (!g_show_deleted && t->rec[0] == '*') return 0;
    if (t->filter || t->aof) {
        ectx c = ctx_of(t);
        if (t->filter) { arena_reset(); if (!truth(eval(t->filter, &c))) return 0; }
        if (t->aof) { arena_reset(); if (!truth(eval(t->aof, &c))) return 0; }
    }
    return 1;
}

static long seq_len(table *t, index_t *x) { if (x) { ix_build(x); return x->n; } return t->d->nrec; }
static long seq_rec(index_t *x, long pos) { return x ? x->recs[pos] : pos + 1; }

/* loads the record at a position of the order; 1 when it is one to show */
static int visible_at(table *t, index_t *x, long pos)
{
    t->recno = seq_rec(x, pos);
    t->at_pos = pos;
    t->at_order = x;
    t->at_version = t->d->version;
    read_record(t->d, t->recno, t->rec);
    if (x && !in_scope(x, pos)) return 0;
    return record_visible(t);
}

static void set_eof(table *t)
{
    t->recno = t->d->nrec + 1;
    t->eof = 1;
    memset(t->rec, ' ', t->d->reclen);
}

/* the position of the current record in the order (or where its key would sit) */
static long seq_pos(table *t, index_t *x)
{
    if (!x) return t->recno - 1;
    ix_build(x);
    if (t->at_order == x && t->at_version == t->d->version && t->at_pos >= 0 && t->at_pos < x->n && x->recs[t->at_pos] == t->recno) return t->at_pos;
    for (long i = 0; i < x->n; i++) if (x->recs[i] == t->recno) return i;
    key k;
    read_record(t->d, t->recno, t->rec);
    key_of(x, t, &k);
    long i = 0;
    while (i < x->n && kcmp(&x->keys[i], &k) * ((x->options & 8) ? -1 : 1) < 0) i++;
    free(k.s);
    return i - 1;    /* the position just before where it would sit */
}

static int go_top(table *t, index_t *x)
{
    long n = seq_len(t, x);
    t->eof = t->bof = 0;
    for (long i = 0; i < n; i++) if (visible_at(t, x, i)) return 0;
    set_eof(t);
    t->bof = 1;
    return 0;
}

static int go_bottom(table *t, index_t *x)
{
    long n = seq_len(t, x);
    t->eof = t->bof = 0;
    for (long i = n - 1; i >= 0; i--) if (visible_at(t, x, i)) return 0;
    set_eof(t);
    t->bof = 1;
    return 0;
}

static int skip(table *t, index_t *x, long count)
{
    long n = seq_len(t, x);
    if (count == 0) { load(t); return 0; }
    if (t->eof && count > 0) return 0;
    long pos = t->eof ? n : seq_pos(t, x);
    t->bof = t->eof = 0;
    while (count > 0) {
        long i = pos + 1;
        while (i < n && !visible_at(t, x, i)) i++;
        if (i >= n) { set_eof(t); return 0; }
        pos = i;
        count--;
    }
    while (count < 0) {
        long i = pos - 1;
        while (i >= 0 && !visible_at(t, x, i)) i--;
        if (i < 0) { go_top(t, x); t->bof = 1; return 0; }
        pos = i;
        count++;
    }
    return 0;
}

/* ---------- index files ---------- */

#define IDX_MARK "ACE32 STAND-IN TAGS"

typedef struct tagdef { char tag[64]; int options; char *expr, *cond; } tagdef;

/* reads the tag lines of an index file; -1 when the file is missing or holds something else */
static int read_tags(const char *path, tagdef **out)
{
    *out = NULL;
    FILE *f = fopen(path, "r");
    if (!f) return -1;
    char line[8192];
    if (!fgets(line, sizeof line, f) || strncmp(line, IDX_MARK, strlen(IDX_MARK)) != 0) { fclose(f); return -1; }
    int n = 0;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *parts[4] = {0};
        char *p = line;
        for (int i = 0; i < 4; i++) { parts[i] = strsep(&p, "\t"); if (!p) break; }
        if (!parts[0] || !parts[2]) continue;
        *out = realloc(*out, (n + 1) * sizeof **out);
        tagdef *td = &(*out)[n++];
        snprintf(td->tag, sizeof td->tag, "%s", parts[0]);
        td->options = atoi(parts[1] ? parts[1] : "0");
        td->expr = strdup(parts[2]);
        td->cond = strdup(parts[3] ? parts[3] : "");
    }
    fclose(f);
    return n;
}

static void free_tags(tagdef *t, int n) { for (int i = 0; i < n; i++) { free(t[i].expr); free(t[i].cond); } free(t); }

static int write_tags(const char *path, tagdef *t, int n)
{
    FILE *f = fopen(path, "w");
    if (!f) return fail(AE_FILE_OPEN_FAILURE, "Cannot write the index file %s", path);
    fprintf(f, "%s\n", IDX_MARK);
    for (int i = 0; i < n; i++) fprintf(f, "%s\t%d\t%s\t%s\n", t[i].tag, t[i].options, t[i].expr, t[i].cond);
    fclose(f);
    return 0;
}

static index_t *add_order(table *t, const char *file, const tagdef *td, int *rc)
{
    node *kx = parse_expr(td->expr, t->d, 0);
    if (!kx) { *rc = g_last_error; return NULL; }
    node *kc = NULL;
    if (td->cond && *td->cond) { kc = parse_expr(td->cond, t->d, 0); if (!kc) { free_node(kx); *rc = g_last_error; return NULL; } }
    index_t *x = calloc(1, sizeof *x);
    x->t = t;
    x->file = strdup(file);
    snprintf(x->tag, sizeof x->tag, "%s", td->tag);
    x->expr = strdup(td->expr);
    x->cond = strdup(td->cond ? td->cond : "");
    x->options = td->options;
    x->kx = kx;
    x->kc = kc;
    x->h = new_handle(H_INDEX, x);
    t->ix = realloc(t->ix, (t->nix + 1) * sizeof *t->ix);
    t->ix[t->nix++] = x;
    *rc = 0;
    return x;
}

static void free_order(index_t *x)
{
    drop_handle(x->h);
    for (long i = 0; i < x->n; i++) free(x->keys[i].s);
    free(x->recs);
    free(x->keys);
    free_node(x->kx);
    free_node(x->kc);
    free(x->file);
    free(x->expr);
    free(x->cond);
    free(x->top);
    free(x->bot);
    free(x);
}

/* opens every tag of an index file on the table; the number opened, or -1 */
static int open_index_file(table *t, const char *path)
{
    tagdef *tags;
    int n = read_tags(path, &tags);
    if (n < 0) return -1;
    int opened = 0;
    for (int i = 0; i < n; i++) {
        int rc, dup = 0;
        for (int j = 0; j < t->nix; j++) if (!strcasecmp(t->ix[j]->tag, tags[i].tag) && !strcmp(t->ix[j]->file, path)) dup = 1;
        if (!dup && add_order(t, path, &tags[i], &rc)) opened++;
    }
    free_tags(tags, n);
    return opened;
}

static char *structural_index(table *t) { return sibling(t->d->path, ".cdx"); }

/* ---------- record and table locks (held per handle) ---------- */

static intptr_t lock_owner(dbf *d, long rec)
{
    for (int i = 0; i < d->nlocks; i++) if (d->locks[i].rec == rec) return d->locks[i].owner;
    return 0;
}

static int can_write(table *t, long rec)
{
    dbf *d = t->d;
    if (t->options & 2) return fail(AE_TABLE_READONLY, "The table is open read-only");
    if (d->table_lock && d->table_lock != t->h) return fail(AE_LOCK_FAILED, "The table is locked by another user");
    intptr_t o = lock_owner(d, rec);
    if (o && o != t->h) return fail(AE_LOCK_FAILED, "Record %ld is locked by another user", rec);
    return 0;
}

static int lock_record(table *t, long rec)
{
    int rc = can_write(t, rec);
    if (rc) return rc;
    dbf *d = t->d;
    if (lock_owner(d, rec) == t->h) return 0;
    if (d->nlocks == d->caplocks) { d->caplocks = d->caplocks ? d->caplocks * 2 : 16; d->locks = realloc(d->locks, d->caplocks * sizeof *d->locks); }
    d->locks[d->nlocks].rec = rec;
    d->locks[d->nlocks].owner = t->h;
    d->nlocks++;
    return 0;
}

static int unlock_records(table *t, long rec)
{
    dbf *d = t->d;
    int found = 0;
    for (int i = 0; i < d->nlocks;) {
        if (d->locks[i].owner == t->h && (rec == 0 || d->locks[i].rec == rec)) { d->locks[i] = d->locks[--d->nlocks]; found = 1; }
        else i++;
    }
    return found;
}

/* ---------- opening and closing ---------- */

static int close_table(table *t)
{
    unlock_records(t, 0);
    if (t->d->table_lock == t->h) t->d->table_lock = 0;
    if (t->d->excl_owner == t->h) t->d->excl_owner = 0;
    for (int i = 0; i < t->nix; i++) free_order(t->ix[i]);
    free(t->ix);
    free_node(t->filter);
    free_node(t->aof);
    free_node(t->loc);
    free(t->filter_text);
    free(t->aof_text);
    free(t->rec);
    table **pp = &g_tables;
    while (*pp && *pp != t) pp = &(*pp)->next;
    if (*pp) *pp = t->next;
    dbf_release(t->d);
    if (t->temp_path) {
        unlink(t->temp_path);
        char *fpt = with_ext(t->temp_path, ".fpt");
        unlink(fpt);
        free(fpt);
        free(t->temp_path);
    }
    drop_handle(t->h);
    free(t);
    return 0;
}

static const char *conn_dir(intptr_t hconn)
{
    conn *c = get_handle(hconn, H_CONNECTION);
    return c ? c->path : NULL;
}

static char *table_path(intptr_t hconn, const char *name)
{
    char *p = resolve_path(conn_dir(hconn), name);
    if (!exists(p) && !has_ext(p)) {
        char *withdbf = malloc(strlen(name) + 5);
        sprintf(withdbf, "%s.dbf", name);
        free(p);
        p = resolve_path(conn_dir(hconn), withdbf);
        free(withdbf);
    }
    return p;
}

static int open_table(intptr_t hconn, const char *name, const char *alias, int type, int options, int kind, table **out)
{
    char *path = table_path(hconn, name);
    if (!exists(path)) { int rc = fail(AE_FILE_NOT_FOUND, "File not found: %s", path); free(path); return rc; }
    int rc;
    dbf *d = dbf_open(path, (options & 2) != 0, (options & 1) != 0, &rc);
    free(path);
    if (!d) return rc;
    if (d->excl_owner || ((options & 1) && d->refs > 1)) {
        dbf_release(d);
        return fail(AE_FILE_OPEN_FAILURE, "The table is in use (opened exclusively or already open)");
    }
    table *t = calloc(1, sizeof *t);
    t->d = d;
    t->kind = kind;
    t->conn = hconn;
    t->type = type;
    t->options = options;
    t->rec = malloc(d->reclen + 1);
    const char *a = alias && *alias ? alias : NULL;
    if (!a) {
        const char *slash = strrchr(d->path, '/');
        a = slash ? slash + 1 : d->path;
    }
    snprintf(t->alias, sizeof t->alias, "%s", a);
    if (!alias || !*alias) { char *dot = strrchr(t->alias, '.'); if (dot) *dot = 0; }
    t->h = new_handle(kind, t);
    if (options & 1) d->excl_owner = t->h;
    t->next = g_tables;
    g_tables = t;
    /* The structural .cdx opens with the table. A caller that asks for the NTX type does so
       when its own test for the .cdx fails, and that test is case-sensitive here: a .cdx beside
       the table is opened whatever the type. */
    {
        char *cdx = structural_index(t);
        open_index_file(t, cdx);
        free(cdx);
    }
    go_top(t, NULL);
    *out = t;
    return 0;
}

/* ---------- creating tables ---------- */

typedef struct fdef { char name[12]; char type; int len, dec; } fdef;

static char field_type_of(const char *t, int vfp)
{
    if (!strcasecmp(t, "Double") || !strcasecmp(t, "B")) return 'B';
    if (!strcasecmp(t, "Integer") || !strcasecmp(t, "I") || !strcasecmp(t, "AutoInc") || !strcasecmp(t, "ShortInt")) return 'I';
    if (!strcasecmp(t, "Money") || !strcasecmp(t, "CurDouble") || !strcasecmp(t, "Y")) return 'Y';
    if (!strcasecmp(t, "Timestamp") || !strcasecmp(t, "T") || !strcasecmp(t, "DateTime")) return 'T';
    if (!strcasecmp(t, "Binary") || !strcasecmp(t, "Image") || !strcasecmp(t, "Blob")) return 'M';
    if (!strcasecmp(t, "CICharacter") || !strcasecmp(t, "VarChar") || !strcasecmp(t, "Varchar_Fox")) return 'C';
    (void)vfp;
    switch (toupper((unsigned char)t[0])) {
    case 'C': case 'N': case 'D': case 'L': case 'M': case 'F': return (char)toupper((unsigned char)t[0]);
    }
    return 0;
}

/* "name,type,length[,decimals];..." to field definitions */
static int parse_fields(const char *spec, int vfp, fdef **out)
{
    *out = NULL;
    int n = 0;
    char *copy = strdup(spec), *save1;
    for (char *item = strtok_r(copy, ";", &save1); item; item = strtok_r(NULL, ";", &save1)) {
        char *parts[4] = {0};
        int k = 0;
        char *save2;
        for (char *p = strtok_r(item, ",", &save2); p && k < 4; p = strtok_r(NULL, ",", &save2)) {
            while (*p == ' ') p++;
            rtrim(p);
            parts[k++] = p;
        }
        if (k == 0 || !*parts[0]) continue;
        if (k < 2) { int rc = fail(AE_INVALID_FIELDDEF, "Field definition without a type: %s", parts[0]); free(copy); free(*out); *out = NULL; return -rc; }
        *out = realloc(*out, (n + 1) * sizeof **out);
        fdef *f = &(*out)[n++];
        memset(f, 0, sizeof *f);
        for (int i = 0; i < 10 && parts[0][i]; i++) f->name[i] = (char)toupper((unsigned char)parts[0][i]);
        f->type = field_type_of(parts[1], vfp);
        f->len = k > 2 ? atoi(parts[2]) : 0;
        f->dec = k > 3 ? atoi(parts[3]) : 0;
        switch (f->type) {
        case 'D': f->len = 8; break;
        case 'L': f->len = 1; break;
        case 'M': f->len = vfp ? 4 : 10; break;
        case 'I': f->len = 4; f->dec = 0; break;
        case 'B': case 'Y': case 'T': f->len = 8; break;
        case 0: { int rc = fail(AE_INVALID_FIELDDEF, "Unknown field type %s", parts[1]); free(copy); free(*out); *out = NULL; return -rc; }
        }
        if (f->len <= 0) { int rc = fail(AE_INVALID_FIELDDEF, "Field %s has no length", f->name); free(copy); free(*out); *out = NULL; return -rc; }
    }
    free(copy);
    if (!n) return -fail(AE_INVALID_FIELDDEF, "No fields");
    return n;
}

static int create_dbf(const char *path, int type, const fdef *fs, int n)
{
    int vfp = type == T_VFP, memo = 0;
    for (int i = 0; i < n; i++) if (fs[i].type == 'M') memo = 1;
    int hdrlen = 32 + 32 * n + 1 + (vfp ? 263 : 0), reclen = 1;
    for (int i = 0; i < n; i++) reclen += fs[i].len;
    unsigned char *h = calloc(1, hdrlen + 1);
    h[0] = vfp ? 0x30 : !memo ? 0x03 : type == T_NTX ? 0x83 : 0xF5;
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    h[1] = (unsigned char)(tm.tm_year % 100);
    h[2] = (unsigned char)(tm.tm_mon + 1);
    h[3] = (unsigned char)tm.tm_mday;
    put_le16(h + 8, (uint16_t)hdrlen);
    put_le16(h + 10, (uint16_t)reclen);
    if (vfp && memo) h[28] = 0x02;
    h[29] = 0x03;      /* code page 1252 */
    int off = 1;
    for (int i = 0; i < n; i++) {
        unsigned char *p = h + 32 + 32 * i;
        memcpy(p, fs[i].name, strlen(fs[i].name));
        p[11] = (unsigned char)fs[i].type;
        if (vfp) put_le32(p + 12, (uint32_t)off);
        if (fs[i].type == 'C' && fs[i].len > 255 && !vfp) { p[16] = fs[i].len & 0xFF; p[17] = (unsigned char)(fs[i].len >> 8); }
        else { p[16] = (unsigned char)fs[i].len; p[17] = (unsigned char)fs[i].dec; }
        off += fs[i].len;
    }
    h[32 + 32 * n] = 0x0D;
    int fd = open(path, O_RDWR | O_CREAT | O_TRUNC, 0666);
    if (fd < 0) { free(h); return fail(AE_FILE_OPEN_FAILURE, "Cannot create %s: %s", path, strerror(errno)); }
    write(fd, h, hdrlen);
    write(fd, "\x1a", 1);
    close(fd);
    free(h);
    if (memo) {
        char *mp = with_ext(path, type == T_NTX ? ".dbt" : ".fpt");
        int mfd = open(mp, O_RDWR | O_CREAT | O_TRUNC, 0666);
        unsigned char mh[512] = {0};
        if (type == T_NTX) put_le32(mh, 1);
        else { put_be32(mh, 512 / 64); mh[7] = 64; }
        if (mfd >= 0) { write(mfd, mh, 512); close(mfd); }
        free(mp);
    }
    return 0;
}

/* ---------- field values ---------- */

static const field *fld(table *t, const char *name, size_t n, int *rc)
{
    int i = field_index(t->d, name, n);
    if (i < 0) { *rc = fail(AE_INVALID_FIELDNAME, "Column not found: %.*s", (int)n, name); return NULL; }
    *rc = 0;
    return &t->d->f[i];
}

#define FIELD_OR_FAIL(f, t, name) int rc_; const field *f = fld(t, name, arglen(name), &rc_); if (!f) return rc_

static int no_record(table *t) { return t->eof || t->recno < 1 || t->recno > t->d->nrec; }

/* the field's value as text, the way AdsGetString gives it */
static char *field_text(table *t, const field *f, size_t *n)
{
    const unsigned char *p = t->rec + f->offset;
    char tmp[64];
    switch (f->type) {
    case 'D': {
        char ymd[9];
        memcpy(ymd, p, 8);
        ymd[8] = 0;
        format_date(ymd, tmp);
        *n = strlen(tmp);
        return strdup(tmp);
    }
    case 'L': *n = 1; return strdup(*p == 'T' || *p == 't' || *p == 'Y' || *p == 'y' ? "T" : "F");
    case 'M': return memo_read(t->d, t->rec, f, n);
    case 'I': case 'B': case 'Y': {
        arena_reset();
        ectx c = ctx_of(t);
        V v = field_value(&c, (int)(f - t->d->f));
        if (f->type == 'I') snprintf(tmp, sizeof tmp, "%.0f", v.n); else snprintf(tmp, sizeof tmp, "%.*f", f->dec > 0 ? f->dec : 4, v.n);
        *n = strlen(tmp);
        return strdup(tmp);
    }
    default: {
        char *s = malloc(f->len + 1);
        memcpy(s, p, f->len);
        s[f->len] = 0;
        *n = f->len;
        return s;
    }
    }
}

static double field_number(table *t, const field *f)
{
    arena_reset();
    ectx c = ctx_of(t);
    return num_of(field_value(&c, (int)(f - t->d->f)));
}

static int put_field(table *t, const field *f, const void *bytes)
{
    if (no_record(t)) return fail(AE_NO_CURRENT_RECORD, "No current record");
    int rc = can_write(t, t->recno);
    if (rc) return rc;
    rc = write_bytes(t->d, t->recno, f->offset, bytes, f->len);
    if (!rc) memcpy(t->rec + f->offset, bytes, f->len);
    return rc;
}

static int set_number(table *t, const field *f, double v)
{
    unsigned char b[300];
    char tmp[300];
    switch (f->type) {
    case 'N': case 'F': {
        int k = snprintf(tmp, sizeof tmp, "%*.*f", f->len, f->dec, v);
        if (k > f->len) return fail(AE_DATA_TOO_LONG, "%g does not fit in %s", v, f->name);
        memcpy(b, tmp, f->len);
        break;
    }
    case 'I': put_le32(b, (uint32_t)(int32_t)llround(v)); break;
    case 'B': memcpy(b, &v, 8); break;
    case 'Y': { int64_t c = llround(v * 10000); memcpy(b, &c, 8); break; }
    case 'L': b[0] = v != 0 ? 'T' : 'F'; break;
    case 'D': { char ymd[9]; julian_to_ymd((long)v, ymd); memcpy(b, ymd, 8); break; }
    case 'C': {
        int k = snprintf(tmp, sizeof tmp, "%.*f", f->dec, v);
        memset(b, ' ', f->len);
        memcpy(b, tmp, k < f->len ? k : f->len);
        break;
    }
    default: return fail(AE_INVALID_DATA_TYPE, "Can't store a number in %s", f->name);
    }
    return put_field(t, f, b);
}

static int set_text(table *t, const field *f, const char *s, size_t n)
{
    if (f->type == 'M') {
        if (no_record(t)) return fail(AE_NO_CURRENT_RECORD, "No current record");
        int rc = can_write(t, t->recno);
        if (rc) return rc;
        rc = memo_write(t->d, t->recno, f, s, n);
        if (!rc) read_record(t->d, t->recno, t->rec);
        return rc;
    }
    if (f->type == 'C') {
        unsigned char *b = malloc(f->len);
        memset(b, ' ', f->len);
        memcpy(b, s, n < (size_t)f->len ? n : (size_t)f->len);
        int rc = put_field(t, f, b);
        free(b);
        return rc;
    }
    if (f->type == 'D') {
        char ymd[9];
        if (!parse_date(s, n, ymd)) return fail(5095, "Invalid date: %.*s", (int)n, s);
        return put_field(t, f, ymd);
    }
    if (f->type == 'L') {
        size_t i = 0;
        while (i < n && s[i] == ' ') i++;
        char c = i < n ? (char)toupper((unsigned char)s[i]) : 'F';
        unsigned char b = (c == 'T' || c == 'Y' || c == '1') ? 'T' : 'F';
        return put_field(t, f, &b);
    }
    char tmp[128];
    size_t k = n < sizeof tmp - 1 ? n : sizeof tmp - 1;
    memcpy(tmp, s, k);
    tmp[k] = 0;
    return set_number(t, f, atof(tmp));
}

/* ---------- entry points: settings, connections ---------- */

API int AdsSetDateFormat(const char *fmt)
{
    GUARD;
    size_t n = arglen(fmt);
    if (n >= sizeof g_datefmt) return fail(AE_INVALID_OPTION, "Date format too long");
    memcpy(g_datefmt, fmt, n);
    g_datefmt[n] = 0;
    return 0;
}

API int AdsGetDateFormat(char *buf, int *plen) { GUARD; return put_text(buf, plen, g_datefmt, strlen(g_datefmt)); }
API int AdsSetEpoch(int century) { GUARD; g_epoch = century; return 0; }
API int AdsGetEpoch(int *century) { GUARD; if (century) *century = g_epoch; return 0; }
API int AdsShowDeleted(int show) { GUARD; g_show_deleted = show != 0; return 0; }
API int AdsGetDeleted(unsigned char *show) { GUARD; if (show) *show = (unsigned char)g_show_deleted; return 0; }
API int AdsCacheOpenCursors(int n) { GUARD; (void)n; return 0; }
API int AdsCacheRecords(intptr_t h, int n) { GUARD; (void)n; return tab_of(h, NULL) ? 0 : fail(AE_INVALID_HANDLE, "Invalid handle"); }
API int AdsSetServerType(int type) { GUARD; (void)type; return 0; }
API int AdsClearCallbackFunction(void) { GUARD; return 0; }
API int AdsRegisterCallbackFunction(int callback, int id) { GUARD; (void)callback; (void)id; return 0; }
API int AdsClearSQLAbortFunc(void) { GUARD; return 0; }
API int AdsRegisterSQLAbortFunc(void *callback) { GUARD; (void)callback; return 0; }

API int AdsConnect26(const char *server, int type, intptr_t *ph)
{
    GUARD;
    conn *c = calloc(1, sizeof *c);
    const char *s = server ? server : "";
    char *p = resolve_path(NULL, s);
    if (*s && !exists(p)) { free(p); p = strdup(""); }     /* a drive of another machine: names given in full */
    c->path = p;
    c->type = type;
    c->h = new_handle(H_CONNECTION, c);
    if (ph) *ph = c->h;
    return 0;
}

API int AdsFindConnection25(const char *path, intptr_t *ph)
{
    GUARD;
    char *want = argdup(path);
    char *p = resolve_path(NULL, want);
    free(want);
    for (intptr_t h = 1; h < g_nhandles; h++) {
        conn *c = get_handle(h, H_CONNECTION);
        if (c && !strcmp(c->path, p)) { free(p); if (ph) *ph = h; return 0; }
    }
    free(p);
    if (ph) *ph = 0;
    return fail(5036, "No connection for that path");
}

API int AdsDisconnect(intptr_t h)
{
    GUARD;
    conn *c = get_handle(h, H_CONNECTION);
    if (!c && h != 0) return fail(AE_INVALID_CONNECTION_HANDLE, "Invalid connection handle");
    for (table *t = g_tables, *next; t; t = next) {
        next = t->next;
        if (h == 0 || t->conn == h) close_table(t);
    }
    for (intptr_t i = 1; i < g_nhandles; i++) {
        stmt *s = get_handle(i, H_STATEMENT);
        if (s && (h == 0 || s->conn == h)) { free(s->sql); free(s); drop_handle(i); }
    }
    if (c) { free(c->path); free(c); drop_handle(h); }
    return 0;
}

API int AdsGetConnectionType(intptr_t h, int *type)
{
    GUARD;
    conn *c = get_handle(h, H_CONNECTION);
    table *t = c ? NULL : tab_of(h, NULL);
    if (!c && t) c = get_handle(t->conn, H_CONNECTION);
    if (!c) return fail(AE_INVALID_CONNECTION_HANDLE, "Invalid connection handle");
    if (type) *type = 1;          /* a local connection */
    return 0;
}

API int AdsGetTableConnection(intptr_t h, intptr_t *pconn)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (pconn) *pconn = t->conn;
    return 0;
}

API int AdsGetServerTime(intptr_t h, char *date, int *dlen, int *ms, char *tbuf, int *tlen)
{
    GUARD;
    (void)h;
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    char ymd[9], d[32], tx[16];
    strftime(ymd, sizeof ymd, "%Y%m%d", &tm);
    format_date(ymd, d);
    strftime(tx, sizeof tx, "%H:%M:%S", &tm);
    if (ms) *ms = (tm.tm_hour * 3600 + tm.tm_min * 60 + tm.tm_sec) * 1000;
    int rc = put_text(date, dlen, d, strlen(d));
    int rc2 = put_text(tbuf, tlen, tx, strlen(tx));
    return rc ? rc : rc2;
}

API int AdsGetVersion(unsigned char *major, unsigned char *minor, char *letter, char *desc, unsigned char *desclen)
{
    GUARD;
    static const char text[] = "Advantage client stand-in on DBF files";
    if (major) *major = 10;
    if (minor) *minor = 0;
    if (letter) *letter = ' ';
    long cap = argcap(desc);
    size_t n = sizeof text - 1;
    if (cap >= 0 && (long)n > cap) n = (size_t)cap;
    if (desc) memcpy(desc, text, n);
    if (desclen) *desclen = (unsigned char)n;
    return 0;
}

API int AdsGetLastError(int *code, char *buf, int *plen)
{
    GUARD;
    if (code) *code = g_last_error;
    return put_text(buf, plen, g_last_text, strlen(g_last_text));
}

static const char *error_text(int code)
{
    switch (code) {
    case 0: return "Success";
    case AE_DATA_TOO_LONG: return "The data is too long for the field";
    case AE_FILE_NOT_FOUND: return "File not found";
    case AE_INSUFFICIENT_BUFFER: return "The buffer is too small";
    case AE_INVALID_EXPRESSION: return "Invalid expression";
    case AE_INVALID_FIELDDEF: return "Invalid field definition";
    case AE_INVALID_HANDLE: return "Invalid handle";
    case AE_INVALID_INDEX_ORDER_NAME: return "Invalid index order name";
    case AE_INVALID_RECORD_NUMBER: return "Invalid record number";
    case AE_INVALID_FIELDNAME: return "Column not found";
    case AE_LOCK_FAILED: return "The lock failed";
    case AE_NO_FILTER: return "No filter";
    case AE_NOT_FOUND: return "Not found";
    case AE_NO_CURRENT_RECORD: return "No current record";
    case AE_TABLE_READONLY: return "The table is read-only";
    case AE_RECORD_NOT_LOCKED: return "The record is not locked";
    case AE_TABLE_NOT_LOCKED: return "The table is not locked";
    case AE_INVALID_STATEMENT: return "Invalid SQL statement";
    case AE_FILE_OPEN_FAILURE: return "The file could not be opened";
    }
    return NULL;
}

API int AdsGetErrorString(int code, char *buf, int *plen)
{
    GUARD;
    const char *t = error_text(code);
    char tmp[64];
    if (!t) { snprintf(tmp, sizeof tmp, "Error %d", code); t = tmp; }
    return put_text(buf, plen, t, strlen(t));
}

API int AdsGetHandleType(intptr_t h, int *type)
{
    GUARD;
    if (h <= 0 || h >= g_nhandles || !g_handles[h]) return fail(AE_INVALID_HANDLE, "Invalid handle");
    if (type) *type = g_htype[h];
    return 0;
}

/* a value the client keeps on a handle */
static int *g_hlong;
static intptr_t g_hlong_cap;

API int AdsGetHandleLong(intptr_t h, intptr_t *val)
{
    GUARD;
    if (h <= 0 || h >= g_nhandles || !g_handles[h]) return fail(AE_INVALID_HANDLE, "Invalid handle");
    if (val) *val = h < g_hlong_cap ? g_hlong[h] : 0;
    return 0;
}

API int AdsSetHandleLong(intptr_t h, int val)
{
    GUARD;
    if (h <= 0 || h >= g_nhandles || !g_handles[h]) return fail(AE_INVALID_HANDLE, "Invalid handle");
    if (h >= g_hlong_cap) {
        intptr_t cap = g_cap;
        g_hlong = realloc(g_hlong, cap * sizeof *g_hlong);
        memset(g_hlong + g_hlong_cap, 0, (cap - g_hlong_cap) * sizeof *g_hlong);
        g_hlong_cap = cap;
    }
    g_hlong[h] = val;
    return 0;
}

/* ---------- entry points: tables ---------- */

API int AdsOpenTable(intptr_t hconn, const char *name, const char *alias, int type, unsigned short chartype, int locktype,
                     int rights, int options, intptr_t *ph)
{
    GUARD;
    (void)chartype; (void)locktype; (void)rights;
    table *t;
    int rc = open_table(hconn, name ? name : "", alias, type, options, H_TABLE, &t);
    if (rc) return rc;
    if (ph) *ph = t->h;
    return 0;
}

API int AdsCreateTable(intptr_t hconn, const char *name, const char *alias, int type, int chartype, int locktype,
                       int rights, int memosize, const char *fields, intptr_t *ph)
{
    GUARD;
    (void)chartype; (void)locktype; (void)rights; (void)memosize;
    char *n = argdup(name), *a = argdup(alias), *spec = argdup(fields);
    char *path = resolve_path(conn_dir(hconn), n);
    if (!has_ext(path)) { char *q = with_ext(path, ".dbf"); free(path); path = q; }
    fdef *fs;
    int nf = parse_fields(spec, type == T_VFP, &fs);
    int rc = nf < 0 ? nf : 0;
    if (nf > 0) rc = create_dbf(path, type, fs, nf);
    free(fs);
    table *t = NULL;
    if (nf > 0 && !rc) rc = open_table(hconn, path, a, type, 0, H_TABLE, &t);
    free(n); free(a); free(spec); free(path);
    if (nf < 0) return g_last_error;
    if (rc) return rc;
    if (ph) *ph = t->h;
    return 0;
}

API int AdsCloseTable(intptr_t h)
{
    GUARD;
    table *t = tab_of(h, NULL);
    if (!t || g_htype[h] == H_INDEX) return fail(AE_INVALID_TABLE_HANDLE, "Invalid table handle");
    return close_table(t);
}

API int AdsCloseAllTables(void)
{
    GUARD;
    while (g_tables) close_table(g_tables);
    return 0;
}

API int AdsGetAllTables(intptr_t *arr, int *plen)
{
    GUARD;
    int cap = plen ? *plen : 0, n = 0;
    for (table *t = g_tables; t; t = t->next) { if (n < cap && arr) arr[n] = t->h; n++; }
    if (plen) *plen = n < cap ? n : cap;
    return n > cap ? fail(AE_INSUFFICIENT_BUFFER, "More tables than room") : 0;
}

API int AdsGetNumOpenTables(int *n)
{
    GUARD;
    int k = 0;
    for (table *t = g_tables; t; t = t->next) k++;
    if (n) *n = k;
    return 0;
}

API int AdsGetTableHandle(const char *name, intptr_t *ph)
{
    GUARD;
    size_t n = arglen(name);
    char file[4096], real[4096];
    snprintf(file, sizeof file, "%.*s", (int)n, name);
    int byfile = realpath(file, real) != NULL;   /* the name resolved to a full path finds the table opened from that file */
    for (table *t = g_tables; t; t = t->next)
        if ((strlen(t->alias) == n && !strncasecmp(t->alias, name, n)) || (byfile && t->d && !strcmp(t->d->path, real))) { if (ph) *ph = t->h; return 0; }
    return fail(5039, "No table with that alias");
}

API int AdsGetTableAlias(intptr_t h, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int cap = (int)argcap(buf);
    if (plen && cap >= 0) *plen = cap;
    return put_text(buf, plen, t->alias, strlen(t->alias));
}

API int AdsGetTableFilename(intptr_t h, int option, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    const char *p = t->d->path, *slash = strrchr(p, '/');
    char tmp[4096];
    switch (option) {
    case 1: snprintf(tmp, sizeof tmp, "%s", slash ? slash + 1 : p); { char *dot = strrchr(tmp, '.'); if (dot) *dot = 0; } break; /* base name */
    case 2: snprintf(tmp, sizeof tmp, "%s", slash ? slash + 1 : p); break;      /* base name with extension */
    default: snprintf(tmp, sizeof tmp, "%s", p); break;                          /* full path */
    }
    return put_text(buf, plen, tmp, strlen(tmp));
}

API int AdsGetTableOpenOptions(intptr_t h, int *options)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (options) *options = t->options;
    return 0;
}

API int AdsIsTableEncrypted(intptr_t h, int *enc)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (enc) *enc = 0;           /* the tables here are plain */
    return 0;
}

/* the tables here are plain: the password and encryption calls change nothing */
API int AdsEnableEncryption(intptr_t h, const char *password) { GUARD; (void)password; TABLE_OR_FAIL(t, h); (void)t; return 0; }
API int AdsEncryptTable(intptr_t h) { GUARD; TABLE_OR_FAIL(t, h); (void)t; return 0; }
API int AdsDecryptTable(intptr_t h) { GUARD; TABLE_OR_FAIL(t, h); (void)t; return 0; }

API int AdsFlushFileBuffers(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    fsync(t->d->fd);
    if (t->d->memo_fd >= 0) fsync(t->d->memo_fd);
    return 0;
}

API int AdsGetRecordLength(intptr_t h, int *len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (len) *len = t->d->reclen;
    return 0;
}

API int AdsGetNumFields(intptr_t h, intptr_t *n)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (n) *n = t->d->nfields;
    return 0;
}

API int AdsGetFieldName(intptr_t h, int num, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (num < 1 || num > t->d->nfields) return fail(5030, "Invalid field number %d", num);
    const char *n = t->d->f[num - 1].name;
    return put_text(buf, plen, n, strlen(n));
}

API int AdsGetFieldNum(intptr_t h, const char *name, intptr_t *num)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int i = field_index(t->d, name, arglen(name));
    if (i < 0) return fail(AE_INVALID_FIELDNAME, "Column not found");
    if (num) *num = i + 1;
    return 0;
}

static int ads_type(char t)
{
    switch (t) {
    case 'L': return 1;
    case 'N': case 'F': return 2;
    case 'D': return 3;
    case 'C': return 4;
    case 'M': return 5;
    case 'G': case 'P': return 7;
    case 'B': return 10;
    case 'I': return 11;
    case 'T': return 14;
    case 'Y': return 17;
    }
    return 0;
}

API int AdsGetFieldType(intptr_t h, const char *name, intptr_t *type)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (type) *type = ads_type(f->type);
    return 0;
}

API int AdsGetFieldLength(intptr_t h, const char *name, intptr_t *len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (len) *len = f->len;
    return 0;
}

API int AdsGetFieldDecimals(intptr_t h, const char *name, intptr_t *dec)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (dec) *dec = f->dec;
    return 0;
}

API int AdsGetFieldOffset(intptr_t h, const char *name, int *off)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (off) *off = f->offset;
    return 0;
}

/* ---------- entry points: navigation ---------- */

API int AdsGotoTop(intptr_t h)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    return go_top(t, x);          /* a table handle walks the records in their natural order */
}

API int AdsGotoBottom(intptr_t h)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    return go_bottom(t, x);
}

API int AdsSkip(intptr_t h, int count)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    return skip(t, x, count);
}

API int AdsGotoRecord(intptr_t h, int rec)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    t->bof = 0;
    if (rec < 1 || rec > t->d->nrec) { set_eof(t); if (rec != 0) return fail(AE_INVALID_RECORD_NUMBER, "Invalid record number %d", rec); return 0; }
    t->eof = 0;
    t->recno = rec;
    load(t);
    return 0;
}

API int AdsAtEOF(intptr_t h, intptr_t *eof)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (eof) *eof = t->eof;
    return 0;
}

API int AdsAtBOF(intptr_t h, intptr_t *bof)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (bof) *bof = t->bof;
    return 0;
}

API int AdsIsFound(intptr_t h, int *found)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (found) *found = t->found;
    return 0;
}

API int AdsGetRecordNum(intptr_t h, int option, intptr_t *rec)
{
    GUARD;
    (void)option;
    TABLE_OR_FAIL(t, h);
    if (rec) *rec = no_record(t) ? 0 : t->recno;
    return 0;
}

static long count_visible(table *t, index_t *x)
{
    long saved = t->recno, n = seq_len(t, x), k = 0;
    for (long i = 0; i < n; i++) if (visible_at(t, x, i)) k++;
    t->recno = saved;
    load(t);
    return k;
}

API int AdsGetRecordCount(intptr_t h, int option, intptr_t *count)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    long n;
    if (option == 2 || option == 4) n = t->d->nrec;                 /* ignore filters */
    else n = count_visible(t, option == 3 ? x : NULL);
    if (count) *count = n;
    return 0;
}

API int AdsGetKeyNum(intptr_t h, int option, int *num)
{
    GUARD;
    (void)option;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    if (no_record(t)) { if (num) *num = 0; return 0; }
    long cur = t->recno, n = seq_len(t, x), k = 0;
    for (long i = 0; i < n; i++) {
        if (!visible_at(t, x, i)) continue;
        k++;
        if (t->recno == cur) break;
    }
    t->recno = cur;
    load(t);
    if (num) *num = (int)k;
    return 0;
}

API int AdsGetRelKeyPos(intptr_t h, double *pos)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    int k = 0;
    AdsGetKeyNum(h, 1, &k);
    long n = count_visible(t, x);
    if (pos) *pos = t->eof ? 1.0 : n > 1 ? (double)(k - 1) / (double)(n - 1) : 0.0;
    return 0;
}

/* ---------- entry points: records ---------- */

API int AdsAppendRecord(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (t->d->readonly || (t->options & 2)) return fail(AE_TABLE_READONLY, "The table is read-only");
    if (t->d->table_lock && t->d->table_lock != t->h) return fail(AE_LOCK_FAILED, "The table is locked by another user");
    t->recno = dbf_append_blank(t->d);
    t->eof = t->bof = 0;
    load(t);
    if (!(t->options & 1)) lock_record(t, t->recno);   /* a new record stays locked for its writer */
    return 0;
}

API int AdsDeleteRecord(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (no_record(t)) return fail(AE_NO_CURRENT_RECORD, "No current record");
    int rc = can_write(t, t->recno);
    if (rc) return rc;
    rc = write_bytes(t->d, t->recno, 0, "*", 1);
    if (!rc) t->rec[0] = '*';
    return rc;
}

API int AdsIsRecordDeleted(intptr_t h, unsigned short *deleted)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (no_record(t)) return fail(AE_NO_CURRENT_RECORD, "No current record");
    load(t);
    if (deleted) *deleted = t->rec[0] == '*';
    return 0;
}

API int AdsIsRecordVisible(intptr_t h, unsigned short *visible)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    if (no_record(t)) { if (visible) *visible = 0; return 0; }
    load(t);
    int v = record_visible(t);
    index_t *o = x;
    if (v && o) {
        ix_build(o);
        for (long i = 0; i < o->n; i++) if (o->recs[i] == t->recno) { v = in_scope(o, i); break; }
    }
    if (visible) *visible = (unsigned short)v;
    return 0;
}

API int AdsGetRecord(intptr_t h, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    load(t);
    return put_text(buf, plen, (const char *)t->rec, t->d->reclen);
}

API int AdsSetRecord(intptr_t h, const char *buf, int len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (no_record(t)) return fail(AE_NO_CURRENT_RECORD, "No current record");
    int rc = can_write(t, t->recno);
    if (rc) return rc;
    int n = len;
    if (n > t->d->reclen) n = t->d->reclen;
    rc = write_bytes(t->d, t->recno, 0, buf, n);
    load(t);
    return rc;
}

API int AdsZapTable(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (t->d->excl_owner != t->h && t->d->table_lock != t->h) return fail(AE_TABLE_NOT_EXCLUSIVE, "The table must be opened exclusively or locked");
    t->d->nrec = 0;
    ftruncate(t->d->fd, t->d->hdrlen);
    pwrite(t->d->fd, "\x1a", 1, t->d->hdrlen);
    dbf_write_count(t->d);
    t->d->version++;
    go_top(t, NULL);
    return 0;
}

API int AdsPackTable(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    dbf *d = t->d;
    if (d->excl_owner != t->h && d->table_lock != t->h) return fail(AE_TABLE_NOT_EXCLUSIVE, "The table must be opened exclusively or locked");
    unsigned char *r = malloc(d->reclen);
    long w = 0;
    for (long i = 1; i <= d->nrec; i++) {
        read_record(d, i, r);
        if (r[0] == '*') continue;
        w++;
        if (w != i) pwrite(d->fd, r, d->reclen, (off_t)d->hdrlen + (off_t)(w - 1) * d->reclen);
    }
    free(r);
    d->nrec = w;
    ftruncate(d->fd, (off_t)d->hdrlen + (off_t)w * d->reclen);
    pwrite(d->fd, "\x1a", 1, (off_t)d->hdrlen + (off_t)w * d->reclen);
    dbf_write_count(d);
    d->version++;
    go_top(t, NULL);
    return 0;
}

/* ---------- entry points: field values ---------- */

API int AdsGetString(intptr_t h, const char *name, char *buf, int *plen, unsigned short option)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    int eof = no_record(t);
    load(t);
    size_t n;
    char *s = field_text(t, f, &n);
    const char *p = s;
    if (option & 1) while (n && *p == ' ') p++, n--;
    if (option & 2) n = (size_t)rtrim_len(p, (int)n);
    int rc = put_text(buf, plen, p, n);
    free(s);
    return eof ? fail(AE_NO_CURRENT_RECORD, "No current record") : rc;
}

API int AdsGetDate(intptr_t h, const char *name, char *buf, intptr_t *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    char ymd[9] = "        ", text[32];
    if (f->type == 'D') memcpy(ymd, t->rec + f->offset, 8);
    else if (f->type != 'C') return fail(AE_INVALID_DATA_TYPE, "Not a date field");
    else memcpy(ymd, t->rec + f->offset, f->len < 8 ? f->len : 8);
    format_date(ymd, text);
    int len = plen ? (int)*plen : 0;
    int rc = put_text(buf, &len, text, strlen(text));
    if (plen) *plen = len;
    return no_record(t) ? fail(AE_NO_CURRENT_RECORD, "No current record") : rc;
}

API int AdsGetDouble(intptr_t h, const char *name, double *val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    if (val) *val = field_number(t, f);
    return no_record(t) ? fail(AE_NO_CURRENT_RECORD, "No current record") : 0;
}

API int AdsGetLong(intptr_t h, const char *name, int32_t *val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    if (val) *val = (int32_t)field_number(t, f);
    return no_record(t) ? fail(AE_NO_CURRENT_RECORD, "No current record") : 0;
}

API int AdsGetLogical(intptr_t h, const char *name, intptr_t *val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    if (val) *val = field_number(t, f) != 0;
    return no_record(t) ? fail(AE_NO_CURRENT_RECORD, "No current record") : 0;
}

API int AdsIsEmpty(intptr_t h, const char *name, unsigned short *empty)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    int e = 1;
    if (f->type == 'M') { size_t n; char *s = memo_read(t->d, t->rec, f, &n); e = n == 0; free(s); }
    else if (f->type == 'I' || f->type == 'B' || f->type == 'Y') e = field_number(t, f) == 0;
    else for (int i = 0; i < f->len; i++) if (t->rec[f->offset + i] != ' ') e = 0;
    if (empty) *empty = (unsigned short)e;
    return 0;
}

API int AdsSetString(intptr_t h, const char *name, const char *buf, int len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    return set_text(t, f, buf ? buf : "", len > 0 ? (size_t)len : 0);
}

API int AdsSetDouble(intptr_t h, const char *name, double val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    return set_number(t, f, val);
}

API int AdsSetLong(intptr_t h, const char *name, uint32_t val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int rc_;
    const field *f = fld(t, name ? name : "", strlen(name ? name : ""), &rc_);   /* this one comes as a string */
    if (!f) return rc_;
    return set_number(t, f, (double)(int32_t)val);
}

API int AdsSetLogical(intptr_t h, const char *name, int val)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (f->type != 'L') return fail(AE_INVALID_DATA_TYPE, "Not a logical field");
    unsigned char b = val ? 'T' : 'F';
    return put_field(t, f, &b);
}

API int AdsSetDate(intptr_t h, const char *name, const char *val, int len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    char ymd[9];
    if (!parse_date(val ? val : "", len > 0 ? (size_t)len : 0, ymd)) return fail(5095, "Invalid date");
    if (f->type == 'D' || f->type == 'C') return set_text(t, f, ymd, 8);
    return fail(AE_INVALID_DATA_TYPE, "Not a date field");
}

API int AdsSetJulian(intptr_t h, const char *name, int julian)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (f->type != 'D') return fail(AE_INVALID_DATA_TYPE, "Not a date field");
    return set_number(t, f, julian);
}

API int AdsGetMemoLength(intptr_t h, const char *name, int *len)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    size_t n = 0;
    if (f->type == 'M') { char *s = memo_read(t->d, t->rec, f, &n); free(s); }
    else n = (size_t)f->len;
    if (len) *len = (int)n;
    return 0;
}

API int AdsGetMemoDataType(intptr_t h, const char *name, int *type)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    if (type) *type = ads_type(f->type);
    return 0;
}

API int AdsGetBinaryLength(intptr_t h, const char *name, int *len) { GUARD; return AdsGetMemoLength(h, name, len); }

API int AdsGetBinary(intptr_t h, const char *name, int offset, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    size_t n;
    char *s = field_text(t, f, &n);
    size_t from = offset > 0 ? (size_t)offset : 0;
    if (from > n) from = n;
    size_t want = plen && *plen >= 0 ? (size_t)*plen : 0, k = n - from < want ? n - from : want;
    if (buf) memcpy(buf, s + from, k);
    if (plen) *plen = (int)k;
    free(s);
    return 0;
}

API int AdsSetBinary(intptr_t h, const char *name, int type, int total, int offset, const char *buf, int len)
{
    GUARD;
    (void)type;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    if (offset == 0 && len == total) return set_text(t, f, buf, (size_t)len);
    /* a value in several pieces: this piece goes into the value written so far */
    size_t n;
    char *s = field_text(t, f, &n);
    char *all = calloc(1, (size_t)total + 1);
    memcpy(all, s, n < (size_t)total ? n : (size_t)total);
    if (offset >= 0 && offset + len <= total) memcpy(all + offset, buf, (size_t)len);
    int rc = set_text(t, f, all, (size_t)total);
    free(s);
    free(all);
    return rc;
}

API int AdsBinaryToFile(intptr_t h, const char *name, const char *file)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    FIELD_OR_FAIL(f, t, name);
    load(t);
    size_t n;
    char *s = field_text(t, f, &n);
    char *fn = argdup(file), *p = resolve_path(NULL, fn);
    FILE *o = fopen(p, "wb");
    int rc = o ? 0 : fail(AE_FILE_OPEN_FAILURE, "Cannot write %s", p);
    if (o) { fwrite(s, 1, n, o); fclose(o); }
    free(s); free(fn); free(p);
    return rc;
}

/* ---------- entry points: locks ---------- */

API int AdsLockRecord(intptr_t h, int rec)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    long r = rec ? rec : t->recno;
    if (r < 1 || r > t->d->nrec) return fail(AE_INVALID_RECORD_NUMBER, "Invalid record number");
    if (t->options & 1) return 0;
    return lock_record(t, r);
}

API int AdsUnlockRecord(intptr_t h, int rec)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    long r = rec ? rec : t->recno;
    if (t->options & 1) return 0;
    return unlock_records(t, r) ? 0 : fail(AE_RECORD_NOT_LOCKED, "The record is not locked");
}

API int AdsLockTable(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    dbf *d = t->d;
    if (d->table_lock && d->table_lock != t->h) return fail(AE_LOCK_FAILED, "The table is locked by another user");
    for (int i = 0; i < d->nlocks; i++) if (d->locks[i].owner != t->h) return fail(AE_LOCK_FAILED, "Another user holds a record lock");
    d->table_lock = t->h;
    return 0;
}

API int AdsUnlockTable(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int had = t->d->table_lock == t->h;
    if (had) t->d->table_lock = 0;
    had |= unlock_records(t, 0);
    return had || (t->options & 1) ? 0 : fail(AE_TABLE_NOT_LOCKED, "The table is not locked");
}

API int AdsIsTableLocked(intptr_t h, int *locked)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (locked) *locked = t->d->table_lock == t->h || (t->options & 1);
    return 0;
}

API int AdsGetNumLocks(intptr_t h, int *n)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int k = 0;
    for (int i = 0; i < t->d->nlocks; i++) if (t->d->locks[i].owner == t->h) k++;
    if (n) *n = k;
    return 0;
}

/* ---------- entry points: filters and locate ---------- */

static int set_filter(table *t, node **slot, char **text, const char *expr, size_t n)
{
    char *e = malloc(n + 1);
    memcpy(e, expr, n);
    e[n] = 0;
    node *x = NULL;
    if (n) {
        x = parse_expr(e, t->d, 0);
        if (!x) { free(e); return g_last_error; }
    }
    free_node(*slot);
    free(*text);
    *slot = x;
    *text = n ? e : (free(e), NULL);
    return 0;
}

API int AdsSetFilter(intptr_t h, const char *expr)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    return set_filter(t, &t->filter, &t->filter_text, expr ? expr : "", arglen(expr));
}

API int AdsClearFilter(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    return set_filter(t, &t->filter, &t->filter_text, "", 0);
}

API int AdsGetFilter(intptr_t h, char *buf, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    const char *f = t->filter_text ? t->filter_text : t->aof_text;
    if (!f) { if (plen) *plen = 0; return fail(AE_NO_FILTER, "No filter"); }
    return put_text(buf, plen, f, strlen(f));
}

API int AdsSetAOF(intptr_t h, const char *expr, int resolve)
{
    GUARD;
    (void)resolve;
    TABLE_OR_FAIL(t, h);
    return set_filter(t, &t->aof, &t->aof_text, expr ? expr : "", strlen(expr ? expr : ""));
}

API int AdsClearAOF(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    return set_filter(t, &t->aof, &t->aof_text, "", 0);
}

static int locate_from(table *t, index_t *x, long pos, int fwd, intptr_t *found)
{
    long n = seq_len(t, x);
    for (long i = pos; fwd ? i < n : i >= 0; i += fwd ? 1 : -1) {
        if (!visible_at(t, x, i)) continue;
        arena_reset();
        ectx c = ctx_of(t);
        if (truth(eval(t->loc, &c))) { t->eof = t->bof = 0; t->found = 1; if (found) *found = 1; return 0; }
    }
    t->found = 0;
    if (fwd) { set_eof(t); t->bof = 0; }
    else { go_top(t, x); t->bof = 1; }
    if (found) *found = 0;
    return 0;
}

API int AdsLocate(intptr_t h, const char *expr, int forward, intptr_t *found)
{
    GUARD;
    index_t *ix;
    table *t = tab_of(h, &ix);
    if (!t) return fail(AE_INVALID_HANDLE, "Invalid handle");
    node *x = parse_expr(expr ? expr : "", t->d, 0);
    if (!x) return g_last_error;
    free_node(t->loc);
    t->loc = x;
    t->loc_fwd = forward != 0;
    t->loc_order = ix;
    return locate_from(t, ix, t->loc_fwd ? 0 : seq_len(t, ix) - 1, t->loc_fwd, found);
}

API int AdsContinue(intptr_t h, intptr_t *found)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (!t->loc) return fail(5102, "No locate to continue");
    long pos = t->eof ? seq_len(t, t->loc_order) : seq_pos(t, t->loc_order);
    return locate_from(t, t->loc_order, t->loc_fwd ? pos + 1 : pos - 1, t->loc_fwd, found);
}

/* ---------- entry points: indexes ---------- */

static index_t *index_of(intptr_t h, int *rc)
{
    index_t *x;
    table *t = tab_of(h, &x);
    if (!t) { *rc = fail(AE_INVALID_HANDLE, "Invalid handle"); return NULL; }
    if (!x) x = t->order;
    if (!x) { *rc = fail(AE_INVALID_INDEX_HANDLE, "No index order"); return NULL; }
    *rc = 0;
    return x;
}

#define INDEX_OR_FAIL(x, h) int rci_; index_t *x = index_of(h, &rci_); if (!x) return rci_

API int AdsGetIndexHandle(intptr_t h, const char *name, intptr_t *ph)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    size_t n = arglen(name);
    for (int i = 0; i < t->nix; i++)
        if (strlen(t->ix[i]->tag) == n && !strncasecmp(t->ix[i]->tag, name, n)) { if (ph) *ph = t->ix[i]->h; return 0; }
    return fail(AE_INVALID_INDEX_ORDER_NAME, "No index order named %.*s", (int)n, name);
}

API int AdsGetIndexHandleByOrder(intptr_t h, int order, intptr_t *ph)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (order < 1 || order > t->nix) return fail(5093, "Invalid index order %d", order);
    if (ph) *ph = t->ix[order - 1]->h;
    return 0;
}

API int AdsGetIndexOrderByHandle(intptr_t h, intptr_t *order)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    for (int i = 0; i < x->t->nix; i++) if (x->t->ix[i] == x) { if (order) *order = i + 1; return 0; }
    return fail(AE_INVALID_INDEX_HANDLE, "Invalid index handle");
}

API int AdsGetAllIndexes(intptr_t h, intptr_t *arr, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    int cap = plen ? *plen : 0, k = 0;
    for (int i = 0; i < t->nix && k < cap; i++) if (arr) arr[k++] = t->ix[i]->h;
    if (plen) *plen = k;
    return t->nix > cap ? fail(AE_INSUFFICIENT_BUFFER, "More indexes than room") : 0;
}

static char *index_path(table *t, const char *name)
{
    if (!name || !*name) return structural_index(t);
    char *p = resolve_path(conn_dir(t->conn), name);
    if (!has_ext(p)) { char *q = sibling(p, t->type == T_NTX ? ".ntx" : ".cdx"); free(p); p = q; }
    return p;
}

API int AdsOpenIndex(intptr_t h, const char *name, intptr_t *arr, int *plen)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    char *n = argdup(name), *path = index_path(t, n);
    free(n);
    for (int i = 0; i < t->nix; i++) if (!strcmp(t->ix[i]->file, path)) { free(path); return fail(AE_INDEX_ALREADY_OPEN, "The index is already open"); }
    int before = t->nix, opened = open_index_file(t, path);
    if (opened < 0) { int rc = fail(AE_FILE_NOT_FOUND, "Index file not found: %s", path); free(path); return rc; }
    free(path);
    int cap = plen ? *plen : 0, k = 0;
    for (int i = before; i < t->nix && k < cap; i++) if (arr) arr[k++] = t->ix[i]->h;
    if (plen) *plen = k;
    return 0;
}

API int AdsCloseIndex(intptr_t h)
{
    GUARD;
    index_t *x;
    table *t = tab_of(h, &x);
    if (!x) return fail(AE_INVALID_INDEX_HANDLE, "Invalid index handle");
    /* closing an index file closes all of its tags */
    char *file = strdup(x->file);
    int k = 0;
    for (int i = 0; i < t->nix; i++) {
        if (!strcmp(t->ix[i]->file, file)) { if (t->order == t->ix[i]) t->order = NULL; if (t->loc_order == t->ix[i]) t->loc_order = NULL; free_order(t->ix[i]); }
        else t->ix[k++] = t->ix[i];
    }
    t->nix = k;
    free(file);
    return 0;
}

API int AdsCreateIndex(intptr_t h, const char *file, const char *tag, const char *expr, const char *cond,
                       const char *whilex, int options, intptr_t *ph)
{
    GUARD;
    (void)whilex;
    TABLE_OR_FAIL(t, h);
    char *fn = argdup(file), *path = index_path(t, fn);
    tagdef td;
    memset(&td, 0, sizeof td);
    char *tg = argdup(tag);
    if (!*tg) {
        const char *slash = strrchr(path, '/');
        snprintf(td.tag, sizeof td.tag, "%s", slash ? slash + 1 : path);
        char *dot = strrchr(td.tag, '.');
        if (dot) *dot = 0;
    } else snprintf(td.tag, sizeof td.tag, "%s", tg);
    for (char *c = td.tag; *c; c++) *c = (char)toupper((unsigned char)*c);
    td.options = options;
    td.expr = argdup(expr);
    td.cond = argdup(cond);
    int rc = 0;
    /* the expression must make sense on this table before it is kept */
    node *check = parse_expr(td.expr, t->d, 0);
    if (!check) rc = g_last_error;
    free_node(check);
    if (!rc) {
        tagdef *tags = NULL;
        int n = read_tags(path, &tags);
        struct stat st;
        if (n < 0 && stat(path, &st) == 0 && st.st_size > 0) rc = fail(AE_FILE_OPEN_FAILURE, "%s is not an index file of this stand-in", path);
        if (n < 0) n = 0;
        if (!rc) {
            int i;
            for (i = 0; i < n; i++) if (!strcasecmp(tags[i].tag, td.tag)) break;
            if (i == n) { tags = realloc(tags, (n + 1) * sizeof *tags); n++; }
            else { free(tags[i].expr); free(tags[i].cond); }
            tags[i].options = td.options;
            snprintf(tags[i].tag, sizeof tags[i].tag, "%s", td.tag);
            tags[i].expr = strdup(td.expr);
            tags[i].cond = strdup(td.cond);
            rc = write_tags(path, tags, n);
        }
        free_tags(tags, n);
    }
    index_t *x = NULL;
    if (!rc) {
        int k = 0;
        for (int i = 0; i < t->nix; i++) {
            if (!strcasecmp(t->ix[i]->tag, td.tag) && !strcmp(t->ix[i]->file, path)) { if (t->order == t->ix[i]) t->order = NULL; if (t->loc_order == t->ix[i]) t->loc_order = NULL; free_order(t->ix[i]); }
            else t->ix[k++] = t->ix[i];
        }
        t->nix = k;
        x = add_order(t, path, &td, &rc);
    }
    free(fn); free(path); free(tg); free(td.expr); free(td.cond);
    if (rc) return rc;
    if (ph) *ph = x->h;
    return 0;
}

API int AdsReindex(intptr_t h)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    for (int i = 0; i < t->nix; i++) t->ix[i]->version = 0;   /* orders are rebuilt from the data on next use */
    return 0;
}

API int AdsGetIndexName(intptr_t h, char *buf, int *plen)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    return put_text(buf, plen, x->tag, strlen(x->tag));
}

API int AdsGetIndexExpr(intptr_t h, char *buf, int *plen)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    long cap = argcap(buf);
    if (plen && cap >= 0 && (*plen <= 0 || *plen > cap)) *plen = (int)cap;
    return put_text(buf, plen, x->expr, strlen(x->expr));
}

API int AdsGetIndexCondition(intptr_t h, char *buf, int *plen)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    long cap = argcap(buf);
    if (plen && cap >= 0 && (*plen <= 0 || *plen > cap)) *plen = (int)cap;
    return put_text(buf, plen, x->cond, strlen(x->cond));
}

API int AdsIsIndexCompound(intptr_t h, intptr_t *v) { GUARD; INDEX_OR_FAIL(x, h); if (v) *v = !strcasecmp(x->file + strlen(x->file) - (strlen(x->file) >= 4 ? 4 : 0), ".cdx"); return 0; }
API int AdsIsIndexUnique(intptr_t h, intptr_t *v) { GUARD; INDEX_OR_FAIL(x, h); if (v) *v = (x->options & 1) != 0; return 0; }
API int AdsIsIndexCustom(intptr_t h, intptr_t *v) { GUARD; INDEX_OR_FAIL(x, h); if (v) *v = (x->options & 4) != 0; return 0; }
API int AdsIsIndexDescending(intptr_t h, intptr_t *v) { GUARD; INDEX_OR_FAIL(x, h); if (v) *v = (x->options & 8) != 0; return 0; }

API int AdsGetKeyLength(intptr_t h, int *len)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    table *t = x->t;
    long saved = t->recno;
    key k;
    t->recno = 1;
    read_record(t->d, 1, t->rec);
    key_of(x, t, &k);
    t->recno = saved;
    load(t);
    if (len) *len = k.t == 'N' ? 8 : k.len;
    free(k.s);
    return 0;
}

API int AdsExtractKey(intptr_t h, char *buf, int *plen)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    table *t = x->t;
    load(t);
    key k;
    key_of(x, t, &k);
    long cap = argcap(buf);
    if (plen && cap >= 0 && (*plen <= 0 || *plen > cap)) *plen = (int)cap;
    char tmp[64];
    int rc;
    if (k.t == 'N') { snprintf(tmp, sizeof tmp, "%.6f", k.n); rc = put_text(buf, plen, tmp, strlen(tmp)); }
    else rc = put_text(buf, plen, k.s, (size_t)k.len);
    free(k.s);
    return rc;
}

API int AdsSeek(intptr_t h, const char *keybuf, int keylen, int datatype, int seektype, intptr_t *found)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    table *t = x->t;
    long cap = argcap(keybuf);
    if (keylen < 0) keylen = 0;
    if (cap >= 0 && keylen > cap) keylen = (int)cap;
    t->order = x;
    long n = seq_len(t, x);
    int desc = x->options & 8, gt = (seektype & 4) != 0, hard = (seektype & 2) != 0;
    long pos = 0;
    for (; pos < n; pos++) {
        int r = pcmp(&x->keys[pos], keybuf, keylen, datatype);
        if (desc) r = -r;
        if (gt ? r > 0 : r >= 0) break;
    }
    int ok = 0;
    t->eof = t->bof = 0;
    for (; pos < n; pos++) if (visible_at(t, x, pos)) { ok = 1; break; }
    int exact = ok && !gt && pcmp(&x->keys[pos], keybuf, keylen, datatype) == 0;
    t->found = gt ? ok : exact;
    if (!ok || (hard && !exact && !gt)) set_eof(t);
    if (found) *found = t->found;
    return 0;
}

API int AdsSetScope(intptr_t h, unsigned short option, const char *scope, int len, int datatype)
{
    GUARD;
    (void)datatype;
    INDEX_OR_FAIL(x, h);
    long cap = argcap(scope);
    if (len < 0) len = 0;
    if (cap >= 0 && len > cap) len = (int)cap;
    char *s = malloc((size_t)len + 1);
    memcpy(s, scope ? scope : "", (size_t)len);
    s[len] = 0;
    if (option == 1) { free(x->top); x->top = s; x->ntop = len; x->has_top = 1; }
    else if (option == 2) { free(x->bot); x->bot = s; x->nbot = len; x->has_bot = 1; }
    else { free(s); return fail(AE_INVALID_OPTION, "Invalid scope option %d", option); }
    return 0;
}

API int AdsGetScope(intptr_t h, int option, char *buf, int *plen)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    if (option == 1 && x->has_top) return put_text(buf, plen, x->top, (size_t)x->ntop);
    if (option == 2 && x->has_bot) return put_text(buf, plen, x->bot, (size_t)x->nbot);
    if (plen) *plen = 0;
    return fail(5038, "No scope");
}

API int AdsAddCustomKey(intptr_t h)
{
    GUARD;
    INDEX_OR_FAIL(x, h);
    (void)x;
    return 0;      /* orders come from the key expression over all records */
}

/* ---------- entry points: copying ---------- */

static int copy_rows(table *from, table *to, int option)
{
    long saved = from->recno;
    int rc = 0;
    go_top(from, NULL);
    while (!from->eof && !rc) {
        if (option == 2 || record_visible(from)) {
            AdsAppendRecord(to->h);
            for (int i = 0; i < to->d->nfields && !rc; i++) {
                const field *tf = &to->d->f[i];
                int fi = field_index(from->d, tf->name, strlen(tf->name));
                if (fi < 0) continue;
                size_t n;
                char *s = field_text(from, &from->d->f[fi], &n);
                if (from->d->f[fi].type == 'D' || tf->type == 'D') { free(s); s = malloc(9); memcpy(s, from->rec + from->d->f[fi].offset, 8); s[8] = 0; n = 8; }
                rc = set_text(to, tf, s, n);
                free(s);
            }
            unlock_records(to, to->recno);
        }
        skip(from, NULL, 1);
    }
    from->recno = saved;
    from->eof = saved > from->d->nrec;
    load(from);
    return rc;
}

API int AdsCopyTableContents(intptr_t hfrom, intptr_t hto, int option)
{
    GUARD;
    TABLE_OR_FAIL(from, hfrom);
    TABLE_OR_FAIL(to, hto);
    return copy_rows(from, to, option);
}

API int AdsCopyTable(intptr_t h, int option, const char *file)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    char *fn = argdup(file), *path = resolve_path(conn_dir(t->conn), fn);
    if (!has_ext(path)) { char *q = with_ext(path, ".dbf"); free(path); path = q; }
    fdef *fs = calloc((size_t)t->d->nfields, sizeof *fs);
    for (int i = 0; i < t->d->nfields; i++) {
        memcpy(fs[i].name, t->d->f[i].name, 12);
        fs[i].type = t->d->f[i].type;
        fs[i].len = t->d->f[i].len;
        fs[i].dec = t->d->f[i].dec;
    }
    int rc = create_dbf(path, is_vfp(t->d) ? T_VFP : t->type, fs, t->d->nfields);
    free(fs);
    table *to = NULL;
    if (!rc) rc = open_table(t->conn, path, "", t->type, 1, H_TABLE, &to);
    if (!rc) { rc = copy_rows(t, to, option); close_table(to); }
    free(fn);
    free(path);
    return rc;
}

/* ---------- entry points: SQL statements ---------- */

API int AdsCreateSQLStatement(intptr_t hconn, intptr_t *ph)
{
    GUARD;
    if (!get_handle(hconn, H_CONNECTION)) return fail(AE_INVALID_CONNECTION_HANDLE, "Invalid connection handle");
    stmt *s = calloc(1, sizeof *s);
    s->conn = hconn;
    s->table_type = T_CDX;
    s->h = new_handle(H_STATEMENT, s);
    if (ph) *ph = s->h;
    return 0;
}

#define STMT_OR_FAIL(s, h) stmt *s = get_handle(h, H_STATEMENT); if (!s) return fail(AE_INVALID_SQLSTATEMENT_HANDLE, "Invalid statement handle")

API int AdsStmtSetTableType(intptr_t h, int type) { GUARD; STMT_OR_FAIL(s, h); s->table_type = type; return 0; }
API int AdsStmtSetTableRights(intptr_t h, int v) { GUARD; (void)v; STMT_OR_FAIL(s, h); (void)s; return 0; }
API int AdsStmtSetTableCharType(intptr_t h, int v) { GUARD; (void)v; STMT_OR_FAIL(s, h); (void)s; return 0; }
API int AdsStmtSetTableReadOnly(intptr_t h, int v) { GUARD; (void)v; STMT_OR_FAIL(s, h); (void)s; return 0; }
API int AdsStmtSetTableLockType(intptr_t h, int v) { GUARD; (void)v; STMT_OR_FAIL(s, h); (void)s; return 0; }
/* the tables here are plain: the passwords change nothing */
API int AdsStmtEnableEncryption(intptr_t h, const char *pw) { GUARD; (void)pw; STMT_OR_FAIL(s, h); (void)s; return 0; }
API int AdsStmtSetTablePassword(intptr_t h, const char *table, const char *pw) { GUARD; (void)table; (void)pw; STMT_OR_FAIL(s, h); (void)s; return 0; }
API int AdsClearSQLParams(intptr_t h) { GUARD; STMT_OR_FAIL(s, h); (void)s; return 0; }

API int AdsPrepareSQL(intptr_t h, const char *sql)
{
    GUARD;
    STMT_OR_FAIL(s, h);
    free(s->sql);
    s->sql = xstrdup(sql);
    return 0;
}

API int AdsGetSQLStatement(intptr_t h, char *buf, int *plen)
{
    GUARD;
    STMT_OR_FAIL(s, h);
    if (!s->sql) return fail(AE_NOT_PREPARED, "No statement prepared");
    return put_text(buf, plen, s->sql, strlen(s->sql));
}

API int AdsGetSQLStatementHandle(intptr_t h, int *ph)
{
    GUARD;
    TABLE_OR_FAIL(t, h);
    if (ph) *ph = (int)t->stmt;
    return t->stmt ? 0 : fail(AE_INVALID_HANDLE, "Not a cursor");
}

API int AdsCloseSQLStatement(intptr_t h)
{
    GUARD;
    STMT_OR_FAIL(s, h);
    free(s->sql);
    free(s);
    drop_handle(h);
    return 0;
}

/* the position of a keyword outside quotes, brackets and parentheses, or NULL */
static const char *find_kw(const char *s, const char *word)
{
    int depth = 0;
    size_t n = strlen(word);
    for (const char *p = s; *p; p++) {
        if (*p == '\'' || *p == '"' || *p == '[') {
            char close = *p == '[' ? ']' : *p;
            for (p++; *p && *p != close; p++) ;
            if (!*p) return NULL;
            continue;
        }
        if (*p == '(') depth++;
        else if (*p == ')') depth--;
        else if (!depth && !strncasecmp(p, word, n) && (p == s || !(isalnum((unsigned char)p[-1]) || p[-1] == '_'))
                 && !(isalnum((unsigned char)p[n]) || p[n] == '_')) return p;
    }
    return NULL;
}

static char *span(const char *a, const char *b)
{
    size_t n = b ? (size_t)(b - a) : strlen(a);
    char *s = malloc(n + 1);
    memcpy(s, a, n);
    s[n] = 0;
    rtrim(s);
    char *p = s;
    while (*p == ' ' || *p == '\t' || *p == '\r' || *p == '\n') p++;
    if (p != s) memmove(s, p, strlen(p) + 1);
    return s;
}

/* splits on commas outside quotes and parentheses */
static int split_list(const char *s, char ***out)
{
    *out = NULL;
    int n = 0, depth = 0;
    const char *start = s;
    for (const char *p = s;; p++) {
        if (*p == '\'' || *p == '"' || *p == '[') { char c = *p == '[' ? ']' : *p; for (p++; *p && *p != c; p++) ; if (!*p) break; continue; }
        if (*p == '(') depth++;
        if (*p == ')') depth--;
        if (!*p || (*p == ',' && !depth)) {
            *out = realloc(*out, (n + 1) * sizeof **out);
            (*out)[n++] = span(start, p);
            if (!*p) break;
            start = p + 1;
        }
    }
    return n;
}

static void free_list(char **l, int n) { for (int i = 0; i < n; i++) free(l[i]); free(l); }

typedef struct sel {
    table *src;
    node **items;
    char **names;
    int nitems, star, distinct;
    node *where;
} sel;

static void free_sel(sel *s)
{
    for (int i = 0; i < s->nitems; i++) { free_node(s->items[i]); free(s->names[i]); }
    free(s->items);
    free(s->names);
    free_node(s->where);
    if (s->src) close_table(s->src);
    memset(s, 0, sizeof *s);
}

/* one "SELECT items FROM table [WHERE cond]" */
static int parse_select(stmt *st, const char *text, sel *out)
{
    memset(out, 0, sizeof *out);
    const char *p = text;
    while (isspace((unsigned char)*p)) p++;
    if (strncasecmp(p, "SELECT", 6)) return fail(AE_INVALID_STATEMENT, "Only SELECT statements are served: %s", text);
    p += 6;
    while (isspace((unsigned char)*p)) p++;
    if (*p == '{') { while (*p && *p != '}') p++; if (*p) p++; }     /* {static} cursor hint */
    while (isspace((unsigned char)*p)) p++;
    if (!strncasecmp(p, "DISTINCT", 8) && isspace((unsigned char)p[8])) { out->distinct = 1; p += 8; }
    const char *from = find_kw(p, "FROM");
    if (!from) return fail(AE_INVALID_STATEMENT, "No FROM: %s", text);
    const char *where = find_kw(from, "WHERE");
    char *items = span(p, from), *tname = span(from + 4, where);
    /* table name: [name], "path" or name, then an optional alias */
    char name[1024];
    const char *q = tname;
    size_t n = 0;
    if (*q == '[' || *q == '"') { char c = *q == '[' ? ']' : '"'; q++; while (*q && *q != c && n < sizeof name - 1) name[n++] = *q++; }
    else while (*q && !isspace((unsigned char)*q) && n < sizeof name - 1) name[n++] = *q++;
    name[n] = 0;
    int rc = open_table(st->conn, name, "", st->table_type, 2, H_TABLE, &out->src);
    free(tname);
    if (rc) { free(items); return rc; }
    if (!strcmp(items, "*")) out->star = 1;
    else {
        char **list;
        int k = split_list(items, &list);
        out->items = calloc((size_t)k, sizeof *out->items);
        out->names = calloc((size_t)k, sizeof *out->names);
        for (int i = 0; i < k && !rc; i++) {
            char *e = list[i], *as = (char *)find_kw(e, "AS");
            char *label = NULL;
            if (as) { label = span(as + 2, NULL); *as = 0; rtrim(e); }
            out->items[i] = parse_expr(e, out->src->d, 1);
            if (!out->items[i]) { rc = g_last_error; free(label); break; }
            if (!label) {
                node *x = out->items[i];
                if (x->kind == N_FIELD) label = strdup(out->src->d->f[x->fld].name);
                else if (x->kind == N_FUNC && !strcmp(x->fn, "RECNO") && x->str) label = strdup(x->str);
                else { char tmp[16]; snprintf(tmp, sizeof tmp, "EXPR_%d", i + 1); label = strdup(tmp); }
            }
            for (char *c = label; *c; c++) if (*c == '[' || *c == ']' || *c == '"') *c = ' ';
            char *lt = span(label, NULL);
            free(label);
            out->names[i] = lt;
            out->nitems++;
        }
        free_list(list, k);
    }
    free(items);
    if (!rc && where) {
        char *w = span(where + 5, NULL);
        out->where = parse_expr(w, out->src->d, 1);
        if (!out->where) rc = g_last_error;
        free(w);
    }
    if (rc) free_sel(out);
    return rc;
}

static void rowid_of(table *t, char *out)
{
    unsigned long h = 5381;
    for (const char *c = t->d->path; *c; c++) h = h * 33 + (unsigned char)*c;
    snprintf(out, 19, "%06lX%012lX", h & 0xFFFFFF, (unsigned long)t->recno);
}

/* the result columns, from the first SELECT */
static int result_fields(sel *s, fdef **out)
{
    dbf *d = s->src->d;
    if (s->star) {
        *out = calloc((size_t)d->nfields, sizeof **out);
        for (int i = 0; i < d->nfields; i++) {
            memcpy((*out)[i].name, d->f[i].name, 12);
            (*out)[i].type = d->f[i].type == 'F' ? 'N' : d->f[i].type;
            (*out)[i].len = d->f[i].len;
            (*out)[i].dec = d->f[i].dec;
        }
        return d->nfields;
    }
    *out = calloc((size_t)s->nitems, sizeof **out);
    table *t = s->src;
    go_top(t, NULL);
    for (int i = 0; i < s->nitems; i++) {
        fdef *f = &(*out)[i];
        snprintf(f->name, sizeof f->name, "%.10s", s->names[i]);
        for (char *c = f->name; *c; c++) *c = (char)toupper((unsigned char)*c);
        node *x = s->items[i];
        if (x->kind == N_FIELD) { const field *sf = &d->f[x->fld]; f->type = sf->type == 'F' ? 'N' : sf->type; f->len = sf->len; f->dec = sf->dec; continue; }
        if (x->kind == N_FUNC && !strcmp(x->fn, "RECNO") && x->str) { f->type = 'C'; f->len = 18; continue; }
        arena_reset();
        ectx c = ctx_of(t);
        V v = eval(x, &c);
        if (v.t == 'N') { f->type = 'N'; f->len = 20; f->dec = 6; }
        else if (v.t == 'D') { f->type = 'D'; f->len = 8; }
        else if (v.t == 'L') { f->type = 'L'; f->len = 1; }
        else { f->type = 'C'; f->len = v.len > 0 ? v.len : 1; if (f->len > 254) f->len = 254; }
    }
    return s->nitems;
}

static int same_row(table *t, long a, const unsigned char *rec)
{
    unsigned char *r = malloc(t->d->reclen);
    read_record(t->d, a, r);
    int same = !memcmp(r + 1, rec + 1, t->d->reclen - 1);
    free(r);
    return same;
}

/* runs one SELECT into the result table */
static int fill_select(sel *s, table *out, int dedupe)
{
    table *t = s->src;
    int saved_show = g_show_deleted, rc = 0;
    g_show_deleted = 0;               /* SQL never shows deleted rows */
    g_eval_sql = 1;
    unsigned char *row = malloc(out->d->reclen);
    go_top(t, NULL);
    for (; !t->eof && !rc; skip(t, NULL, 1)) {
        if (s->where) { arena_reset(); ectx c = ctx_of(t); if (!truth(eval(s->where, &c))) continue; }
        AdsAppendRecord(out->h);
        for (int i = 0; i < out->d->nfields && !rc; i++) {
            const field *of = &out->d->f[i];
            if (s->star) {
                size_t n;
                char *txt = field_text(t, &t->d->f[i], &n);
                if (t->d->f[i].type == 'D') { free(txt); txt = malloc(9); memcpy(txt, t->rec + t->d->f[i].offset, 8); txt[8] = 0; n = 8; }
                rc = set_text(out, of, txt, n);
                free(txt);
                continue;
            }
            if (i >= s->nitems) break;
            node *x = s->items[i];
            if (x->kind == N_FUNC && !strcmp(x->fn, "RECNO") && x->str) { char id[19]; rowid_of(t, id); rc = set_text(out, of, id, 18); continue; }
            arena_reset();
            ectx c = ctx_of(t);
            V v = eval(x, &c);
            if (v.t == 'N' || v.t == 'L') rc = set_number(out, of, v.n);
            else rc = set_text(out, of, v.s, (size_t)v.len);
        }
        unlock_records(out, out->recno);
        if (dedupe) {
            read_record(out->d, out->recno, row);
            for (long r = 1; r < out->recno; r++)
                if (same_row(out, r, row)) {
                    /* already there: the new row goes again */
                    out->d->nrec--;
                    ftruncate(out->d->fd, (off_t)out->d->hdrlen + (off_t)out->d->nrec * out->d->reclen);
                    pwrite(out->d->fd, "\x1a", 1, (off_t)out->d->hdrlen + (off_t)out->d->nrec * out->d->reclen);
                    dbf_write_count(out->d);
                    out->d->version++;
                    break;
                }
        }
    }
    free(row);
    g_eval_sql = 0;
    g_show_deleted = saved_show;
    return rc;
}

static int run_select(stmt *st, intptr_t *pcursor)
{
    char *sql = strdup(st->sql);
    char *semi = strrchr(sql, ';');
    if (semi && !find_kw(semi, "x")) { int only_ws = 1; for (char *c = semi + 1; *c; c++) if (!isspace((unsigned char)*c)) only_ws = 0; if (only_ws) *semi = 0; }
    char *order = NULL;
    const char *ob = find_kw(sql, "ORDER");
    if (ob) {
        const char *by = ob + 5;
        while (isspace((unsigned char)*by)) by++;
        if (!strncasecmp(by, "BY", 2)) { order = span(by + 2, NULL); sql[ob - sql] = 0; }
    }
    /* the SELECTs joined by UNION */
    char **parts = NULL;
    int *all = NULL, nparts = 0;
    const char *p = sql;
    for (;;) {
        const char *u = find_kw(p, "UNION");
        parts = realloc(parts, (nparts + 1) * sizeof *parts);
        all = realloc(all, (nparts + 1) * sizeof *all);
        parts[nparts] = span(p, u);
        all[nparts] = 0;
        nparts++;
        if (!u) break;
        p = u + 5;
        while (isspace((unsigned char)*p)) p++;
        if (!strncasecmp(p, "ALL", 3) && isspace((unsigned char)p[3])) { all[nparts - 1] = 1; p += 3; }
    }
    int rc = 0;
    table *out = NULL;
    char tmpl[] = "/tmp/ace32-cursor-XXXXXX";
    int tfd = mkstemp(tmpl);
    if (tfd >= 0) close(tfd);
    char *path = with_ext(tmpl, ".dbf");
    unlink(tmpl);
    for (int i = 0; i < nparts && !rc; i++) {
        sel s;
        rc = parse_select(st, parts[i], &s);
        if (rc) break;
        if (!out) {
            fdef *fs;
            int nf = result_fields(&s, &fs);
            rc = create_dbf(path, T_CDX, fs, nf);
            free(fs);
            if (!rc) rc = open_table(0, path, "", T_NTX, 1, H_CURSOR, &out);
            if (!rc) { out->temp_path = strdup(path); out->stmt = st->h; out->conn = st->conn; snprintf(out->alias, sizeof out->alias, "SQL%ld", (long)out->h); }
        }
        if (!rc) rc = fill_select(&s, out, s.distinct || (i > 0 && !all[i - 1]));
        free_sel(&s);
    }
    if (!rc && order) {
        /* ORDER BY columns (names or positions) make the cursor's order */
        char **cols;
        int k = split_list(order, &cols), desc = 0;
        char expr[2048] = "";
        for (int i = 0; i < k; i++) {
            char *c = cols[i], *sp = strpbrk(c, " \t");
            if (sp) { if (find_kw(sp, "DESC")) desc = 1; *sp = 0; }
            int fi = isdigit((unsigned char)c[0]) ? atoi(c) - 1 : field_index(out->d, c, strlen(c));
            if (fi < 0 || fi >= out->d->nfields) { rc = fail(AE_INVALID_STATEMENT, "ORDER BY column not found: %s", c); break; }
            const field *f = &out->d->f[fi];
            char part[128];
            if (f->type == 'N' || f->type == 'F' || f->type == 'I' || f->type == 'B' || f->type == 'Y') snprintf(part, sizeof part, "STR(%s+1e15,30,6)", f->name);
            else if (f->type == 'D') snprintf(part, sizeof part, "DTOS(%s)", f->name);
            else snprintf(part, sizeof part, "%s", f->name);
            if (*expr) strncat(expr, "+", sizeof expr - strlen(expr) - 1);
            strncat(expr, part, sizeof expr - strlen(expr) - 1);
        }
        free_list(cols, k);
        if (!rc) {
            tagdef td;
            memset(&td, 0, sizeof td);
            strcpy(td.tag, "ORDERBY");
            td.expr = expr;
            td.cond = "";
            td.options = desc ? 8 : 0;
            index_t *x = add_order(out, "", &td, &rc);
            if (x) {
                /* the rows are also stored in that order, so the cursor's natural order is the ORDER BY */
                dbf *d = out->d;
                ix_build(x);
                unsigned char *rows = malloc((size_t)(x->n + 1) * d->reclen);
                for (long i = 0; i < x->n; i++) read_record(d, x->recs[i], rows + i * d->reclen);
                for (long i = 0; i < x->n; i++) write_bytes(d, i + 1, 0, rows + i * d->reclen, d->reclen);
                free(rows);
                out->order = x;
            }
        }
    }
    if (out && rc) { close_table(out); out = NULL; }
    if (out) { unlock_records(out, 0); go_top(out, NULL); }
    free_list(parts, nparts);
    free(all);
    free(order);
    free(sql);
    free(path);
    if (rc) return rc;
    if (pcursor) *pcursor = out->h;
    return 0;
}

API int AdsExecuteSQL(intptr_t h, intptr_t *pcursor)
{
    GUARD;
    STMT_OR_FAIL(s, h);
    if (!s->sql) return fail(AE_NOT_PREPARED, "No statement prepared");
    return run_select(s, pcursor);
}
