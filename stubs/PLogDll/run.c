/*
 * PLogDll.dll stand-in (see plog.c): the collector run, the SIOKIT package and the saved
 * configuration. All files go to the working directory (ChangeWorkingDirectory, or the current one).
 * The stand-in measures nothing: a target's poll results are the target itself, with no disk,
 * machine or network results; the run's output file records its targets and devices.
 */
#define _GNU_SOURCE
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <time.h>
#include <unistd.h>
#include "plog.h"

#define CONFIG_FILE "PLogConfig.txt"
#define DAY_TICKS (24 * 3600 * 10000000LL)

typedef struct {
    volatile int stop;             /* 1: cancelled, 2: replaced by a newer run */
    int useWebService, includeApps;
    uint64_t ticks;
    int64_t start;
    char16_t *name;
} Run;

typedef struct { int32_t days, hours, includeApps, useWebService, anonymize, smokeTest; } ConfigFileStruct;
typedef struct { const char16_t *type, *address; } ConfigFileTargetStruct;

static Run *run;                   /* the latest run; runs are not freed */
static char *lastOutput;           /* the latest run's output file */
static char *manifest;             /* only the worker touches it */
static size_t manifestSize;
static volatile int manifestClean, packageCancel;
static StrList configTypes, configAddresses;

static uint64_t remaining(Run *r)
{
    int64_t elapsed = nowTicks() - r->start;
    return elapsed < 0 ? r->ticks : (uint64_t)elapsed < r->ticks ? r->ticks - elapsed : 0;
}

uint64_t GetTimeRemainingInCollection(void) { Run *r = run; return r && !r->stop ? remaining(r) : 0; }
int32_t GetWebServiceStatus(void) { Run *r = run; return r && r->useWebService && !(runFlags & OPT_NO_WEB_SERVICE) ? 2 : 0; }
const char16_t *GetCollectorRunName(void) { Run *r = run; return r ? r->name : NULL; }
void *GetTargetFromPollResults(void *poll) { return poll; }
int32_t GetNumberOfDevicePollResults(void *poll) { return 0; }
int32_t GetNumberOfMachinePollResults(void *poll) { return 0; }
int32_t GetNumberOfNetworkPollResults(void *poll) { return 0; }
void GetDiskPollResultByIndex(void *poll, int32_t i, void *out) {}
void GetMachinePollResultByIndex(void *poll, int32_t i, void *out) {}
void GetNetworkPollResultByIndex(void *poll, int32_t i, void *out) {}

/* Saves the run's connected servers, for ReadConfigFile. */
static void writeConfig(Run *r)
{
    char *path = outPath(CONFIG_FILE);
    FILE *f = fopen(path, "w");
    free(path);
    if (!f)
        return;
    fprintf(f, "DurationDays %d\nDurationHours %d\nIncludeInstalledApps %d\nUseWebService %d\nAnonymize %d\nSmokeTest %d\n",
            (int)(r->ticks / DAY_TICKS), (int)(r->ticks % DAY_TICKS / (DAY_TICKS / 24)), r->includeApps,
            r->useWebService, (runFlags & OPT_ANONYMIZE) != 0, (runFlags & OPT_SMOKE_TEST) != 0);
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++) {
        Target *t = targets[i];
        const char *type = t->local ? "local" : t->protocol == PROTO_SSH ? "ssh"
            : t->protocol == PROTO_WMI || t->protocol == PROTO_PDH ? "windows" : t->protocol == PROTO_VMWARE ? "vcenter" : NULL;
        char *name = u8(t->name);
        if (type && t->status == TS_CONNECTED)
            fprintf(f, "Target %s %s\n", type, name);
        free(name);
    }
    pthread_mutex_unlock(&lock);
    fclose(f);
}

int32_t ReadConfigFile(ConfigFileStruct *out, int32_t fromStdin)
{
    char *path = outPath(CONFIG_FILE), line[1024], key[32], type[32], address[1000];
    FILE *f = fromStdin ? stdin : fopen(path, "r");
    free(path);
    if (!f)
        return 0;
    ConfigFileStruct c = { 0 };
    int found = 0, v;
    configTypes.n = configAddresses.n = 0;   /* the strings handed out before stay valid */
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "Target %31s %999[^\r\n]", type, address) == 2) {
            char16_t *t = u16(type), *a = u16(address);
            listAdd(&configTypes, t);
            listAdd(&configAddresses, a);
            free(t);
            free(a);
        } else if (sscanf(line, "%31s %d", key, &v) == 2) {
            int32_t *field = !strcmp(key, "DurationDays") ? &c.days : !strcmp(key, "DurationHours") ? &c.hours
                : !strcmp(key, "IncludeInstalledApps") ? &c.includeApps : !strcmp(key, "UseWebService") ? &c.useWebService
                : !strcmp(key, "Anonymize") ? &c.anonymize : !strcmp(key, "SmokeTest") ? &c.smokeTest : NULL;
            if (field)
                *field = v, found = 1;
        }
    }
    if (f != stdin)
        fclose(f);
    if (found && out)
        *out = c;
    return found;
}

int32_t GetNumberOfTargetsFromConfig(void) { return configTypes.n; }

void GetConfigFileTarget(int32_t i, ConfigFileTargetStruct *out)
{
    if (out && i >= 0 && i < configTypes.n)
        *out = (ConfigFileTargetStruct){ configTypes.s[i], configAddresses.s[i] };
}

/* ---- the collector run ---- */

static void captureJob(void *arg)
{
    Run *r = arg;
    if (r->stop == 2)
        return;
    r->start = nowTicks();
    if (saveConfig)
        writeConfig(r);
    cb.RunStarted(0, r->ticks);     /* no web service can be reached */
    while (!r->stop && !closing) {
        pthread_mutex_lock(&lock);
        int n = nTargets;
        Target **polled = malloc((n + 1) * sizeof *polled);
        for (int i = 0; i < n; i++)
            polled[i] = targets[i];
        pthread_mutex_unlock(&lock);
        for (int i = 0; i < n && !r->stop; i++)
            if (polled[i]->status != TS_CONNECTING && !stopped(polled[i]))
                cb.NewPollResults(polled[i]);
        free(polled);
        uint64_t left = remaining(r) / 10000;
        if (!left)
            break;
        struct timespec next = after(left < 1000 ? left : 1000);
        waitUntil(&next, &r->stop);
    }
    if (r->stop == 2 || closing)
        return;

    char *name = u8(r->name), *file = malloc(strlen(name) + 5);
    sprintf(file, "%s.txt", name);
    char *path = outPath(file);
    FILE *f = fopen(path, "w");
    if (f) {
        fprintf(f, "run %s\nduration_ticks %llu\ninclude_apps %d\nuse_web_service %d\nflags 0x%x\nstatus %s\n", name,
                (unsigned long long)r->ticks, r->includeApps, r->useWebService, runFlags, r->stop ? "cancelled" : "completed");
        writeTargets(f);
        fclose(f);
        free(lastOutput);
        lastOutput = strdup(path);
    }
    if (r->useWebService && !(runFlags & OPT_NO_WEB_SERVICE))
        cb.WebServiceFailed(u"Web service", u"The web service cannot be reached; the data are in the output file.");
    char16_t *done = u16(path);
    cb.RunCompleted(!f ? 2 : r->stop ? 1 : 0, f ? done : NULL);
    free(done);
    free(path);
    free(file);
    free(name);
}

/* Starts a run (after the operations queued before it); a newer run replaces the running one. */
void BeginCapture(int32_t useWebService, int32_t includeApps, uint64_t durationTicks)
{
    struct utsname u;
    char stamp[32];
    time_t now = time(NULL);
    uname(&u);
    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", localtime(&now));
    Run *r = calloc(1, sizeof *r);
    *r = (Run){ 0, useWebService, includeApps, durationTicks, nowTicks(), u16fmt("%s-%s", u.nodename, stamp) };
    pthread_mutex_lock(&lock);
    if (run)
        run->stop = 2;
    run = r;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
    enqueue(captureJob, r);
}

void CancelCapture(void)
{
    pthread_mutex_lock(&lock);
    if (run && !run->stop)
        run->stop = 1;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
}

/* ---- the SIOKIT package: a tar of the manifest, the latest run's output and the file targets'
 * files ---- */

typedef struct { char16_t *filename; int reuse; } Package;

static int tarEntry(FILE *out, const char *path, FILE *src, uint64_t size, int64_t *written, int64_t total)
{
    char h[512] = { 0 }, buf[65536];
    const char *base = strrchr(path, '/') ? strrchr(path, '/') + 1 : path;
    snprintf(h, 100, "%s", base);
    sprintf(h + 100, "%07o", 0644);
    sprintf(h + 108, "%07o", 0);
    sprintf(h + 116, "%07o", 0);
    sprintf(h + 124, "%011llo", (unsigned long long)size);
    sprintf(h + 136, "%011llo", (unsigned long long)time(NULL));
    memset(h + 148, ' ', 8);
    h[156] = '0';
    memcpy(h + 257, "ustar\00000", 8);
    unsigned sum = 0;
    for (int i = 0; i < 512; i++)
        sum += (unsigned char)h[i];
    sprintf(h + 148, "%06o", sum);
    h[155] = ' ';
    if (fwrite(h, 1, 512, out) != 512)
        return 0;
    for (uint64_t done = 0; done < size;) {
        if (packageCancel || closing)
            return 0;
        size_t n = fread(buf, 1, size - done < sizeof buf ? size - done : sizeof buf, src);
        if (!n || fwrite(buf, 1, n, out) != n)
            return 0;
        done += n;
        *written += n;
        cb.PkgProgress(*written, total);
    }
    memset(buf, 0, 512);
    return fwrite(buf, 1, (512 - size % 512) % 512, out) == (512 - size % 512) % 512;
}

static void packageJob(void *arg)
{
    Package *p = arg;
    char *out = u8(p->filename), **files = NULL;
    int nFiles = 0, connected = 0, ok = 1;
    int64_t total = 0, written = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++)
        if (targets[i]->status == TS_CONNECTED) {
            connected++;
            for (int j = 0; j < targets[i]->files.n; j++) {
                files = realloc(files, (nFiles + 2) * sizeof *files);
                files[nFiles++] = u8(targets[i]->files.s[j]);
            }
        }
    pthread_mutex_unlock(&lock);
    if (lastOutput) {
        files = realloc(files, (nFiles + 1) * sizeof *files);
        files[nFiles++] = strdup(lastOutput);
    }
    if (!p->reuse || !manifest || manifestClean) {
        free(manifest);
        FILE *m = open_memstream(&manifest, &manifestSize);
        writeTargets(m);
        fclose(m);
        manifestClean = 0;
    }
    struct stat st;
    total = manifestSize;
    for (int i = 0; i < nFiles; i++)
        total += stat(files[i], &st) == 0 ? st.st_size : 0;
    FILE *f = connected ? fopen(out, "wb") : NULL, *src = f ? fmemopen(manifest, manifestSize, "r") : NULL;
    ok = src && tarEntry(f, "manifest.txt", src, manifestSize, &written, total);
    if (src)
        fclose(src);
    for (int i = 0; i < nFiles && ok; i++) {
        src = stat(files[i], &st) == 0 ? fopen(files[i], "rb") : NULL;
        ok = src && tarEntry(f, files[i], src, st.st_size, &written, total);
        if (src)
            fclose(src);
    }
    char zero[1024] = { 0 };
    ok = ok && fwrite(zero, 1, sizeof zero, f) == sizeof zero;
    ok = f && fclose(f) == 0 && ok;
    if (!ok && f)
        unlink(out);
    if (ok)
        cb.PkgComplete(p->filename);
    else if (packageCancel && !closing)
        cb.PkgComplete(NULL);
    else if (!closing)
        cb.PkgError();
    for (int i = 0; i < nFiles; i++)
        free(files[i]);
    free(files);
    free(out);
    free(p->filename);
    free(p);
}

void BeginCreatingSiokitPackageFile(const char16_t *filename, int32_t reuseManifest)
{
    Package *p = malloc(sizeof *p);
    *p = (Package){ u16dup(filename ? filename : u""), reuseManifest };
    packageCancel = 0;
    enqueue(packageJob, p);
}

/* Stops the package being written (an upload is never running: there is no service). */
void CancelSiokitPackage(void) { packageCancel = 1; }
void CleanManifest(void) { manifestClean = 1; }
