/*
 * Stand-in for PLogDll.dll, the native collection engine that DotNetPLog P/Invokes. The real engine
 * cannot be had; this plain replacement keeps what the managed side hands it and calls back in the
 * order the managed code expects. Built as a shared object named exactly PLogDll.dll
 * (see stubs/Makefile). Strings cross as UTF-16 (char16_t).
 *
 * This file: the library, the worker thread, the target manager's start and close, settings,
 * string lists, the target list files, licence meta data (none), the newer-collector check
 * (unreachable) and logging.
 * targets.c: targets, machines, devices and Active Directory; run.c: capture, package, uploads and
 * the saved configuration; files.c: the file validators.
 */
#include <execinfo.h>
#include <stdarg.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "plog.h"

typedef void (*UnhandledExceptionHandler)(void);

static UnhandledExceptionHandler on_unhandled_exception;

pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
pthread_cond_t wake = PTHREAD_COND_INITIALIZER;
Callbacks cb;
volatile int closing;
int32_t runFlags;
char *workDir;
int saveConfig = 1;
static char16_t *wmiListFile, *sshListFile, *language, *publicKey;
static StrList testFlags;
static int autoConnectClusterNodes;
static int shutdownPending;

void InitializePLogLibrary(UnhandledExceptionHandler handler)
{
    on_unhandled_exception = handler;
}

/* ---- UTF-16 helpers ---- */

size_t u16len(const char16_t *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    return n;
}

char16_t *u16dup(const char16_t *s)
{
    if (!s)
        return NULL;
    size_t n = (u16len(s) + 1) * sizeof *s;
    return memcpy(malloc(n), s, n);
}

char16_t *u16(const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    char16_t *out = malloc((strlen(s) + 1) * sizeof *out), *o = out;
    while (*p) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        for (; more && (*p & 0xC0) == 0x80; more--)
            c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) {
            *o++ = 0xD800 + ((c - 0x10000) >> 10);
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        *o++ = c;
    }
    *o = 0;
    return out;
}

char *u8(const char16_t *s)
{
    if (!s)
        return NULL;
    char *out = malloc(u16len(s) * 3 + 1), *o = out;
    for (; *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80)
            *o++ = c;
        else if (c < 0x800)
            *o++ = 0xC0 | c >> 6, *o++ = 0x80 | (c & 0x3F);
        else if (c < 0x10000)
            *o++ = 0xE0 | c >> 12, *o++ = 0x80 | (c >> 6 & 0x3F), *o++ = 0x80 | (c & 0x3F);
        else
            *o++ = 0xF0 | c >> 18, *o++ = 0x80 | (c >> 12 & 0x3F), *o++ = 0x80 | (c >> 6 & 0x3F),
            *o++ = 0x80 | (c & 0x3F);
    }
    *o = 0;
    return out;
}

char16_t *u16fmt(const char *fmt, ...)
{
    char buf[1024];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    return u16(buf);
}

int u16casecmp(const char16_t *a, const char16_t *b)
{
    for (;; a++, b++) {
        char16_t x = *a >= 'A' && *a <= 'Z' ? *a + 32 : *a, y = *b >= 'A' && *b <= 'Z' ? *b + 32 : *b;
        if (x != y || !x)
            return x - y;
    }
}

void listAdd(StrList *l, const char16_t *s)
{
    if (l->n == l->cap)
        l->s = realloc(l->s, (l->cap = l->cap * 2 + 4) * sizeof *l->s);
    l->s[l->n++] = u16dup(s ? s : u"");
}

char *outPath(const char *name)
{
    const char *dir = workDir ? workDir : ".";
    char *p = malloc(strlen(dir) + strlen(name) + 2);
    sprintf(p, "%s/%s", dir, name);
    return p;
}

int64_t nowTicks(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    return ts.tv_sec * 10000000LL + ts.tv_nsec / 100 + 621355968000000000LL;
}

struct timespec after(long ms)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    ts.tv_sec += ms / 1000 + (ts.tv_nsec + ms % 1000 * 1000000) / 1000000000;
    ts.tv_nsec = (ts.tv_nsec + ms % 1000 * 1000000) % 1000000000;
    return ts;
}

/* Waits until the deadline (NULL: none), until *flag is set or until the manager closes.
 * Answers 0 when the deadline passed. */
int waitUntil(const struct timespec *deadline, volatile int *flag)
{
    int timedOut = 0;
    pthread_mutex_lock(&lock);
    while (!closing && !(flag && *flag) && !timedOut)
        timedOut = deadline ? pthread_cond_timedwait(&wake, &lock, deadline) != 0
                            : (pthread_cond_wait(&wake, &lock), 0);
    pthread_mutex_unlock(&lock);
    return !timedOut;
}

/* ---- the worker: asynchronous operations run one after another on one thread ---- */

typedef struct Job { void (*run)(void *); void *arg; struct Job *next; } Job;
static Job *head, *tail;
static pthread_cond_t jobReady = PTHREAD_COND_INITIALIZER;
static int workerStarted;

static void *work(void *unused)
{
    for (;;) {
        pthread_mutex_lock(&lock);
        while (!head)
            pthread_cond_wait(&jobReady, &lock);
        Job *j = head;
        head = j->next;
        if (!head)
            tail = NULL;
        pthread_mutex_unlock(&lock);
        if (!closing)
            j->run(j->arg);
        free(j);
    }
    return NULL;
}

/* Jobs queued before InitializeTargetManager wait for it: there are no callbacks until then. */
void enqueue(void (*run)(void *), void *arg)
{
    Job *j = calloc(1, sizeof *j);
    j->run = run;
    j->arg = arg;
    pthread_mutex_lock(&lock);
    if (tail)
        tail->next = j;
    else
        head = j;
    tail = j;
    pthread_cond_signal(&jobReady);
    pthread_mutex_unlock(&lock);
}

void InitializePLogThread(void) {}
void ShutdownPLogThread(void) {}

void AddRemoteTargetServer(const char16_t *address, int32_t protocol, int32_t options);

/* Adds each address of a target list file, one a line (blank lines skipped), as a remote target. */
static void readTargetList(const char16_t *file, int protocol)
{
    char *path = u8(file), line[1024], address[1024];
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    if (path && *path && !f) {
        char16_t *body = u16fmt("The target list %s cannot be read.", path);
        cb.FatalError(1, u"Target list", body, NULL);
        free(body);
    }
    while (f && fgets(line, sizeof line, f))
        if (sscanf(line, "%1023s", address) == 1) {
            char16_t *a = u16(address);
            AddRemoteTargetServer(a, protocol, 0);
            free(a);
        }
    if (f)
        fclose(f);
    free(path);
}

static void readTargetListsJob(void *unused)
{
    readTargetList(wmiListFile, PROTO_WMI);
    readTargetList(sshListFile, PROTO_SSH);
}

void InitializeTargetManager(int32_t flags, const char16_t *wmiList, const char16_t *sshList,
    void *fatalError, void *shutdown, void *runCompleted, void *newDevice, void *newPollResults,
    void *runFromSavedConfig, void *quitErrantInRunFromList, void *quitErrant, void *connecting,
    void *targetChanged, void *complete, void *cancelled, void *progress, void *credPrompt,
    void *sudoPrompt, void *commErrorDuringRun, void *vmwareNeedsCert, void *discoveryError,
    void *duplicate, void *clusterSelection, void *needTempFolder, void *webServiceFailed,
    void *adCredPrompt, void *adError, void *adScanComplete, void *adAutoAddComplete,
    void *runStarted, void *pkgProgress, void *pkgComplete, void *pkgError, void *upProgress,
    void *upComplete, void *upError, void *unityPw, void *unityRange, void *collectorInfo)
{
    void *given[] = { fatalError, shutdown, runCompleted, newDevice, newPollResults,
        runFromSavedConfig, quitErrantInRunFromList, quitErrant, connecting, targetChanged, complete,
        cancelled, progress, credPrompt, sudoPrompt, commErrorDuringRun, vmwareNeedsCert,
        discoveryError, duplicate, clusterSelection, needTempFolder, webServiceFailed, adCredPrompt,
        adError, adScanComplete, adAutoAddComplete, runStarted, pkgProgress, pkgComplete, pkgError,
        upProgress, upComplete, upError, unityPw, unityRange, collectorInfo };
    _Static_assert(sizeof given == sizeof cb, "36 callbacks");
    pthread_mutex_lock(&lock);
    memcpy(&cb, given, sizeof cb);
    runFlags = flags;
    wmiListFile = u16dup(wmiList);
    sshListFile = u16dup(sshList);
    closing = 0;
    shutdownPending = 1;
    if (!workerStarted) {
        pthread_t t;
        workerStarted = pthread_create(&t, NULL, work, NULL) == 0;
    }
    pthread_mutex_unlock(&lock);
    if (wmiList || sshList)
        enqueue(readTargetListsJob, NULL);
}

/* Raises the shutdown callback here, once, without waiting on the worker: the worker may be
 * inside a prompt whose answer is this very shutdown. Later callbacks are not raised. */
void CloseTargetManager(void)
{
    void (*shutdown)(void) = NULL;
    pthread_mutex_lock(&lock);
    closing = 1;
    if (shutdownPending)
        shutdown = cb.Shutdown;
    shutdownPending = 0;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
    if (shutdown)
        shutdown();
}

/* ---- settings ---- */

void SetTestFlag(const char16_t *flag)
{
    pthread_mutex_lock(&lock);
    listAdd(&testFlags, flag);
    pthread_mutex_unlock(&lock);
}

int32_t IsTestFlagSet(const char16_t *flag)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; flag && i < testFlags.n; i++)
        found |= u16casecmp(testFlags.s[i], flag) == 0;
    pthread_mutex_unlock(&lock);
    return found;
}

void SetLanguage(const char16_t *code) { language = u16dup(code); }
void ChangeWorkingDirectory(const char16_t *path) { workDir = u8(path); }
void ToggleConfigFile(int32_t save) { saveConfig = save != 0; }
void SetAutoConnectWindowsClusterNodes(int32_t enabled) { autoConnectClusterNodes = enabled; }
void SetMetaFilePublicKey(const char16_t *pem) { publicKey = u16dup(pem); }

/* ---- string lists ---- */

void *CreateStringList(void) { return calloc(1, sizeof(StrList)); }
void AddStringToList(StrList *l, const char16_t *s) { if (l) listAdd(l, s); }

void FreeStringList(StrList *l)
{
    for (int i = 0; l && i < l->n; i++)
        free(l->s[i]);
    if (l)
        free(l->s);
    free(l);
}

/* ---- licence meta data: no key, no meta data; the program's licence gate refuses ---- */

int32_t LoadMetaFileFromFile(const char16_t *filename) { return 0; }
int32_t LoadMetaFromEmbedded(void) { return 0; }
int32_t IsMetaInitialized(void) { return 0; }
int64_t GetClientCertExpiration(void) { return 0; }
const char16_t *GetMetaFirstName(void) { return u""; }
const char16_t *GetMetaLastName(void) { return u""; }
const char16_t *GetMetaCompany(void) { return u""; }
const char16_t *GetMetaWebServiceUrl(void) { return u""; }
const char16_t *GetMetaAppUrl(void) { return u""; }
const char16_t *GetMetaManagedFirstName(void) { return u""; }
const char16_t *GetMetaManagedLastName(void) { return u""; }
const char16_t *GetMetaManagedCompany(void) { return u""; }
const char16_t *GetMetaManagedEmail(void) { return u""; }
const char16_t *GetMetaCollectorId(void) { return u""; }
const void *GetMetaRsaKey(void) { return NULL; }
int32_t IsDemoCollector(void) { return 0; }
int32_t IsOemRestricted(void) { return 0; }
int32_t IsLogo(void) { return 0; }
int32_t GetLogoLength(void) { return 0; }
const uint8_t *GetLogoPtr(void) { return NULL; }
int32_t GetCountOfDefaultAssetTypes(void) { return 0; }
const char16_t *GetDefaultAssetType(int32_t index) { return u""; }

/* ---- the newer-collector check: there is no service to ask ---- */

static void collectorInfoUnreachable(void *unused) { cb.CollectorInfo(1); }

void BeginAutoCheckForNewerCollector(void) { enqueue(collectorInfoUnreachable, NULL); }
int32_t IsCollectorLatest(void) { return 1; }   /* no service: no newer collector is known */
const char16_t *GetUrlForLatestCollectorDownloadPage(void) { return NULL; }
void *GetListPtrForCollectorInfos(void) { return NULL; }

/* ---- logging ---- */

static void trace(const char *level, const char16_t *msg)
{
    char *s = u8(msg);
    fprintf(stderr, "PLog %s: %s\n", level, s ? s : "");
    free(s);
}

void TraceInfo(const char16_t *msg) { trace("info", msg); }
void TraceError(const char16_t *msg) { trace("error", msg); }

void DumpCppStack(void)
{
    void *frames[64];
    backtrace_symbols_fd(frames, backtrace(frames, 64), 2);
}

const char16_t *GetDllVersion(void)
{
    return u"0.0.0 (stand-in)";
}
