/*
 * PLogDll.dll stand-in (see plog.c): the collector run, the SIOKIT package, uploads and the saved
 * configuration. All files go to the working directory (ChangeWorkingDirectory, or the current one);
 * uploads go to the folder that the environment variable PLOG_WEB_SERVICE names, which stands for
 * the web service (without it, or when it is no folder, the web service cannot be reached).
 * The stand-in measures nothing: a target's poll results are the target itself, with no disk,
 * machine or network results; the run's output file records its targets and devices.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <time.h>
#include <unistd.h>
#include "plog.h"

#define CONFIG_FILE "LiveOptics_Configuration.xml"   /* the name PreConfigConnection reads */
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
char *lastOutput;
static char *manifest;             /* only the worker touches it */
static size_t manifestSize;
static volatile int manifestClean, packageCancel;
static StrList configTypes, configAddresses;

static uint64_t remaining(Run *r)
{
    int64_t elapsed = nowTicks() - r->start;
    return elapsed < 0 ? r->ticks : (uint64_t)elapsed < r->ticks ? r->ticks - elapsed : 0;
}

/* The folder that stands for the web service (PLOG_WEB_SERVICE), or NULL: then none is reached. */
static const char *webService(void)
{
    const char *dir = getenv("PLOG_WEB_SERVICE");
    struct stat st;
    return dir && *dir && stat(dir, &st) == 0 && S_ISDIR(st.st_mode) ? dir : NULL;
}

static int usesWebService(Run *r) { return r->useWebService && !(runFlags & OPT_NO_WEB_SERVICE); }

/* Copies the file into the folder under its own name; answers 1 when copied. */
static int copyInto(const char *file, const char *dir, int64_t *written, int64_t total,
                    void (*progress)(int64_t, int64_t))
{
    const char *base = strrchr(file, '/') ? strrchr(file, '/') + 1 : file;
    char *path = malloc(strlen(dir) + strlen(base) + 2), buf[65536];
    sprintf(path, "%s/%s", dir, base);
    FILE *in = fopen(file, "rb"), *out = in ? fopen(path, "wb") : NULL;
    int ok = out != NULL;
    for (size_t n; ok && (n = fread(buf, 1, sizeof buf, in)) > 0;) {
        ok = fwrite(buf, 1, n, out) == n;
        *written += n;
        if (progress)
            progress(*written, total);
    }
    ok = ok && !ferror(in);
    ok = out && fclose(out) == 0 && ok;
    if (in)
        fclose(in);
    if (!ok && out)
        unlink(path);
    free(path);
    return ok;
}

uint64_t GetTimeRemainingInCollection(void) { Run *r = run; return r && !r->stop ? remaining(r) : 0; }
int32_t GetWebServiceStatus(void) { Run *r = run; return r && usesWebService(r) ? (webService() ? 1 : 2) : 0; }
const char16_t *GetCollectorRunName(void) { Run *r = run; return r ? r->name : NULL; }
void *GetTargetFromPollResults(void *poll) { return poll; }
int32_t GetNumberOfDevicePollResults(void *poll) { return 0; }
int32_t GetNumberOfMachinePollResults(void *poll) { return 0; }
int32_t GetNumberOfNetworkPollResults(void *poll) { return 0; }
void GetDiskPollResultByIndex(void *poll, int32_t i, void *out) {}
void GetMachinePollResultByIndex(void *poll, int32_t i, void *out) {}
void GetNetworkPollResultByIndex(void *poll, int32_t i, void *out) {}

/* Writes the text with the XML special characters escaped. */
static void xmlText(FILE *f, const char16_t *s)
{
    char *t = u8(s);
    for (char *c = t; c && *c; c++) {
        const char *e = *c == '&' ? "&amp;" : *c == '<' ? "&lt;" : *c == '>' ? "&gt;" : NULL;
        if (e)
            fputs(e, f);
        else
            fputc(*c, f);
    }
    free(t);
}

/* The unescaped text of the first <name> element between from and end, or NULL. */
static char *xmlValue(const char *from, const char *end, const char *name)
{
    char open[40], close[40];
    snprintf(open, sizeof open, "<%s>", name);
    snprintf(close, sizeof close, "</%s>", name);
    const char *s = strstr(from, open), *e = s ? strstr(s, close) : NULL;
    if (!e || e > end)
        return NULL;
    char *v = malloc(e - s + 1), *o = v;
    for (s += strlen(open); s < e; o++)
        if (!strncmp(s, "&amp;", 5))
            *o = '&', s += 5;
        else if (!strncmp(s, "&lt;", 4))
            *o = '<', s += 4;
        else if (!strncmp(s, "&gt;", 4))
            *o = '>', s += 4;
        else
            *o = *s++;
    *o = 0;
    return v;
}

static int xmlInt(const char *doc, const char *name)
{
    char *v = xmlValue(doc, doc + strlen(doc), name);
    int n = v ? atoi(v) : 0;
    free(v);
    return n;
}

/* Saves the run's connected servers as the XML document PreConfigConnection replays: a Target
 * with its Type, Address and Username for each, then the Session. The replay takes the last of
 * IsSmokeTest, DurationHours and DurationDays that is present, so only one is written; a
 * WebService element turns its web service off. */
static void writeConfig(Run *r)
{
    char *path = outPath(CONFIG_FILE);
    FILE *f = fopen(path, "w");
    free(path);
    if (!f)
        return;
    fputs("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Configuration>\n", f);
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++) {
        Target *t = targets[i];
        const char *type = t->local ? "Local" : t->protocol == PROTO_SSH ? "Ssh"
            : t->protocol == PROTO_WMI || t->protocol == PROTO_PDH ? "Windows" : t->protocol == PROTO_VMWARE ? "Vcenter" : NULL;
        if (!type || t->status != TS_CONNECTED)
            continue;
        fprintf(f, "  <Target Type=\"%s\">\n    <Address>", type);
        xmlText(f, t->name);
        fputs("</Address>\n    <Username>", f);
        xmlText(f, t->user);
        fputs("</Username>\n  </Target>\n", f);
    }
    pthread_mutex_unlock(&lock);
    int hours = r->ticks / (DAY_TICKS / 24);
    fputs("  <Session>\n", f);
    if (runFlags & OPT_SMOKE_TEST)
        fputs("    <IsSmokeTest/>\n", f);
    else if (hours % 24)
        fprintf(f, "    <DurationHours>%d</DurationHours>\n", hours);
    else
        fprintf(f, "    <DurationDays>%d</DurationDays>\n", hours / 24);
    fprintf(f, "    <IncludeInstalledApps>%d</IncludeInstalledApps>\n    <Anonymize>%d</Anonymize>\n%s  </Session>\n</Configuration>\n",
            r->includeApps, (runFlags & OPT_ANONYMIZE) != 0, r->useWebService ? "" : "    <WebService/>\n");
    fclose(f);
}

int32_t ReadConfigFile(ConfigFileStruct *out, int32_t fromStdin)
{
    char *path = outPath(CONFIG_FILE), chunk[4096], *doc = NULL;
    FILE *f = fromStdin ? stdin : fopen(path, "r");
    free(path);
    if (!f)
        return 0;
    size_t size = 0, n;
    FILE *m = open_memstream(&doc, &size);
    while ((n = fread(chunk, 1, sizeof chunk, f)) > 0)
        fwrite(chunk, 1, n, m);
    fclose(m);
    if (f != stdin)
        fclose(f);
    int found = strstr(doc, "<Session>") != NULL;
    configTypes.n = configAddresses.n = 0;   /* the strings handed out before stay valid */
    for (const char *t = strstr(doc, "<Target Type=\""); found && t; t = strstr(t + 1, "<Target Type=\"")) {
        char type[32] = "", *end = strstr(t, "</Target>");
        sscanf(t, "<Target Type=\"%31[^\"]", type);
        char *address = xmlValue(t, end ? end : t + strlen(t), "Address");
        char16_t *t16 = u16(type), *a16 = u16(address ? address : "");
        listAdd(&configTypes, t16);
        listAdd(&configAddresses, a16);
        free(t16);
        free(a16);
        free(address);
    }
    if (found && out)
        *out = (ConfigFileStruct){ xmlInt(doc, "DurationDays"), xmlInt(doc, "DurationHours"),
            xmlInt(doc, "IncludeInstalledApps"), !strstr(doc, "<WebService"), xmlInt(doc, "Anonymize"),
            strstr(doc, "<IsSmokeTest") != NULL };
    free(doc);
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
    cb.RunStarted(usesWebService(r) && webService(), r->ticks);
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
        pthread_mutex_lock(&lock);
        free(lastOutput);
        lastOutput = strdup(path);
        pthread_mutex_unlock(&lock);
    }
    int64_t delivered = 0;
    const char *service = webService();
    if (usesWebService(r) && !(f && service && copyInto(path, service, &delivered, 0, NULL)))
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

static int tarEntry(FILE *out, const char *path, FILE *src, uint64_t size, int64_t *written, int64_t total,
                    void (*progress)(int64_t, int64_t))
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
        progress(*written, total);
    }
    memset(buf, 0, 512);
    return fwrite(buf, 1, (512 - size % 512) % 512, out) == (512 - size % 512) % 512;
}

/* Writes the package; answers 1 when it is written, 0 (and no file) when no target is connected,
 * on an I/O error or when cancelled. */
static int writePackage(const char *out, int reuse, void (*progress)(int64_t, int64_t))
{
    char **files = NULL;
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
    if (lastOutput) {
        files = realloc(files, (nFiles + 1) * sizeof *files);
        files[nFiles++] = strdup(lastOutput);
    }
    pthread_mutex_unlock(&lock);
    if (!reuse || !manifest || manifestClean) {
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
    ok = src && tarEntry(f, "manifest.txt", src, manifestSize, &written, total, progress);
    if (src)
        fclose(src);
    for (int i = 0; i < nFiles && ok; i++) {
        src = stat(files[i], &st) == 0 ? fopen(files[i], "rb") : NULL;
        ok = src && tarEntry(f, files[i], src, st.st_size, &written, total, progress);
        if (src)
            fclose(src);
    }
    char zero[1024] = { 0 };
    ok = ok && fwrite(zero, 1, sizeof zero, f) == sizeof zero;
    ok = f && fclose(f) == 0 && ok;
    if (!ok && f)
        unlink(out);
    for (int i = 0; i < nFiles; i++)
        free(files[i]);
    free(files);
    return ok;
}

static void packageJob(void *arg)
{
    Package *p = arg;
    char *out = u8(p->filename);
    if (writePackage(out, p->reuse, cb.PkgProgress))
        cb.PkgComplete(p->filename);
    else if (packageCancel && !closing)
        cb.PkgComplete(NULL);
    else if (!closing)
        cb.PkgError();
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

/* Stops the package being written or uploaded. */
void CancelSiokitPackage(void) { packageCancel = 1; }
void CleanManifest(void) { manifestClean = 1; }

/* ---- uploads: into <web service folder>/<project name>/, the given files or the package ---- */

typedef struct { int n, package; char **files; char *project; } Upload;

/* The upload bar of the program takes 0 to 100, as the package bar does. */
static void uploadProgress(int64_t written, int64_t total) { cb.UpProgress(total ? 100.0 * written / total : 100, 0, 0); }

static void uploadJob(void *arg)
{
    Upload *u = arg;
    const char *service = webService();
    char *dir = service ? malloc(strlen(service) + strlen(u->project) + 2) : NULL;
    int64_t written = 0, total = 0;
    struct stat st;
    if (dir)
        sprintf(dir, "%s/%s", service, u->project);
    int ok = dir && (mkdir(dir, 0755) == 0 || errno == EEXIST);
    for (int i = 0; i < u->n; i++)
        total += stat(u->files[i], &st) == 0 ? st.st_size : 0;
    for (int i = 0; ok && i < u->n && !packageCancel; i++)
        ok = copyInto(u->files[i], dir, &written, total, uploadProgress);
    if (ok && u->package) {
        Run *r = run;
        char *name = r ? u8(r->name) : strdup(u->project), *out = malloc(strlen(dir) + strlen(name) + 9);
        sprintf(out, "%s/%s.siokit", dir, name);
        ok = writePackage(out, 0, uploadProgress);
        free(name);
        free(out);
    }
    if (!ok && !packageCancel)
        cb.UpError(dir ? u"The files could not be delivered to the web service." : u"The web service cannot be reached.", 0, 0);
    cb.UpComplete(packageCancel ? 2 : ok ? 0 : 1);
    for (int i = 0; i < u->n; i++)
        free(u->files[i]);
    free(u->files);
    free(u->project);
    free(dir);
    free(u);
}

static void beginUpload(StrList *files, const char16_t *projectName, int package)
{
    Upload *u = calloc(1, sizeof *u);
    u->n = files ? files->n : 0;
    u->files = malloc((u->n + 1) * sizeof *u->files);
    for (int i = 0; i < u->n; i++)
        u->files[i] = u8(files->s[i]);
    u->project = u8(projectName ? projectName : u"");
    u->package = package;
    packageCancel = 0;
    enqueue(uploadJob, u);
}

void UploadSiokits(StrList *files, const char16_t *projectName) { beginUpload(files, projectName, 0); }
void BeginUploadingTargetDataToWebApi(const char16_t *projectName) { beginUpload(NULL, projectName, 1); }
void PauseUpload(void) {}
void ResumeUpload(void) {}
void CancelUpload(void) { packageCancel = 1; }
