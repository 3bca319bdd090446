/*
 * PLogDll.dll stand-in (see plog.c): the file validators, answered from the file they are given.
 *  - Avamar: a gzip file whose SQL (CREATE TABLE or INSERT INTO) holds its activities data.
 *  - NAR: a readable, non-empty .nar or .naz file.
 *  - VMAX: a readable, non-empty symapi database; telemetry files named .ttp, .btp (plain or .gz,
 *    which must then be gzip) or .dcf.gz. A telemetry file's symId is taken from its name (the
 *    first run of 12 digits, the array's serial number): the stand-in does not parse the format.
 *    IsSymIdInDb looks for that symId in the database's bytes.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdlib.h>
#include <string.h>
#include <zlib.h>
#include "plog.h"

enum { AVAMAR_VALID, AVAMAR_NOT_GZ, AVAMAR_NOT_SQL, AVAMAR_MISSING_ACTIVITIES, AVAMAR_MISSING };

typedef struct { int status; char16_t *message; } AvamarValidation;
typedef struct { int valid; char16_t *symId; } VmaxValidation;

/* Answers 1 when the file starts with the gzip magic bytes, -1 when it cannot be read. */
static int isGzip(const char *path)
{
    unsigned char magic[2];
    FILE *f = fopen(path, "rb");
    if (!f)
        return -1;
    int gz = fread(magic, 1, 2, f) == 2 && magic[0] == 0x1F && magic[1] == 0x8B;
    fclose(f);
    return gz;
}

static long fileSize(const char *path)
{
    FILE *f = path ? fopen(path, "rb") : NULL;
    long n = f && fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    if (f)
        fclose(f);
    return n;
}

static int endsWith(const char *s, const char *suffix)
{
    size_t n = strlen(s), m = strlen(suffix);
    return n >= m && strcasecmp(s + n - m, suffix) == 0;
}

void *InitializeAvamarValidation(const char16_t *filename)
{
    AvamarValidation *v = calloc(1, sizeof *v);
    char *path = u8(filename), chunk[65536 + 32] = "";
    int gz = path ? isGzip(path) : -1, sql = 0, activities = 0;
    gzFile z = gz == 1 ? gzopen(path, "rb") : NULL;
    size_t keep = 0;
    for (int n; z && (n = gzread(z, chunk + keep, 65536)) > 0;) {
        chunk[keep + n] = 0;
        for (char *c = chunk; c < chunk + keep + n; c++)
            *c = *c ? *c : ' ';
        sql |= strcasestr(chunk, "CREATE TABLE") || strcasestr(chunk, "INSERT INTO");
        activities |= strcasestr(chunk, "activities") != NULL;
        keep = keep + n < 31 ? keep + n : 31;    /* a word split between two reads */
        memmove(chunk, chunk + strlen(chunk) - keep, keep);
    }
    if (z)
        gzclose(z);
    v->status = gz < 0 ? AVAMAR_MISSING : !gz ? AVAMAR_NOT_GZ : !sql ? AVAMAR_NOT_SQL
              : !activities ? AVAMAR_MISSING_ACTIVITIES : AVAMAR_VALID;
    const char *text[] = { "", "The file is not a gzip file.", "The file holds no SQL data.",
                           "The file holds no activities data.", "The file cannot be read." };
    v->message = u16(text[v->status]);
    free(path);
    return v;
}

int32_t GetAvamarValidation(AvamarValidation *v) { return v ? v->status : AVAMAR_MISSING; }
const char16_t *GetAvamarErrorMsg(AvamarValidation *v) { return v ? v->message : NULL; }

void FreeAvamarValidation(AvamarValidation *v)
{
    if (v)
        free(v->message);
    free(v);
}

int32_t IsNarFileValid(const char16_t *filename)
{
    char *path = u8(filename);
    int valid = path && (endsWith(path, ".nar") || endsWith(path, ".naz")) && fileSize(path) > 0;
    free(path);
    return valid;
}

int32_t IsSymapiDbSupported(const char16_t *filename)
{
    char *path = u8(filename);
    int valid = fileSize(path) > 0;
    free(path);
    return valid;
}

int32_t IsSymIdInDb(const char16_t *symId, const char16_t *filename)
{
    char *id = u8(symId), *path = u8(filename), buf[65536 + 64];
    FILE *f = path && id && *id && strlen(id) < 64 ? fopen(path, "rb") : NULL;
    size_t keep = 0, n, len = id ? strlen(id) : 0;
    int found = 0;
    while (f && !found && (n = fread(buf + keep, 1, 65536, f)) > 0) {
        found = memmem(buf, keep + n, id, len) != NULL;
        size_t total = keep + n;
        keep = total < len - 1 ? total : len - 1;   /* an id split between two reads */
        memmove(buf, buf + total - keep, keep);
    }
    if (f)
        fclose(f);
    free(id);
    free(path);
    return found;
}

void *AllocVmaxTelemFileValidator(const char16_t *filename)
{
    char *path = u8(filename);
    if (!path || fileSize(path) <= 0) {
        free(path);
        return NULL;
    }
    VmaxValidation *v = calloc(1, sizeof *v);
    const char *name = strrchr(path, '/') ? strrchr(path, '/') + 1 : path, *digits = NULL;
    for (const char *p = name; *p && !digits; p++)
        if (strspn(p, "0123456789") >= 12 && (p == name || !isdigit((unsigned char)p[-1])))
            digits = p;
    int gzName = endsWith(name, ".gz");
    int known = endsWith(name, ".ttp") || endsWith(name, ".btp") || endsWith(name, ".ttp.gz")
                || endsWith(name, ".btp.gz") || endsWith(name, ".dcf.gz");
    v->valid = known && digits && (!gzName || isGzip(path) == 1);
    if (v->valid) {
        char id[13];
        memcpy(id, digits, 12);
        id[12] = 0;
        v->symId = u16(id);
    }
    free(path);
    return v;
}

int32_t IsVmaxTelemFileValid(VmaxValidation *v) { return v ? v->valid : 0; }
const char16_t *GetSymIdFromVmaxTelemValidator(VmaxValidation *v) { return v ? v->symId : NULL; }

void FreeVmaxTelemFileValidator(VmaxValidation *v)
{
    if (v)
        free(v->symId);
    free(v);
}
