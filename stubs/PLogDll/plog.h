/*
 * Shared declarations of the PLogDll.dll stand-in (the native collection engine; see plog.c).
 * Everything declared here is internal: hidden from the exports, which are only the entry points
 * DotNetPLog imports.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <uchar.h>

#pragma GCC visibility push(hidden)

/* The 36 callbacks in the order InitializeTargetManager takes them. */
typedef struct {
    void (*FatalError)(int32_t code, const char16_t *title, const char16_t *body, void *handle);
    void (*Shutdown)(void);
    void (*RunCompleted)(int32_t status, const char16_t *filename);
    void (*NewDevice)(void *target, void *deviceList);
    void (*NewPollResults)(void *pollResults);
    int32_t (*RunFromSavedConfig)(void);
    int32_t (*QuitErrantInRunFromList)(void);
    int32_t (*QuitErrant)(void);
    void (*Connecting)(const char16_t *name, void *target);
    void (*TargetChanged)(void *oldTarget, void *newTarget);
    void (*Complete)(void *target, int32_t isError);
    void (*Cancelled)(void *target);
    void (*Progress)(void *target, const char16_t *display, int32_t stage, int32_t total);
    int32_t (*CredPrompt)(const char16_t *name, int32_t protocol, const char16_t *cachedUser, int32_t pwCached);
    int32_t (*SudoPrompt)(const char16_t *name, int32_t sudoCached);
    void (*CommErrorDuringRun)(void *target);
    int32_t (*VmwareNeedsCert)(void *target);
    void (*DiscoveryError)(void *target, const char16_t *title, const char16_t *body, int32_t code);
    void (*Duplicate)(void *target, const char16_t *title, const char16_t *body);
    int32_t (*ClusterSelection)(void *target, void *clusters);
    char16_t *(*NeedTempFolder)(int32_t reason, const char16_t *title, const char16_t *body);
    void (*WebServiceFailed)(const char16_t *title, const char16_t *body);
    int32_t (*ADCredPrompt)(const char16_t *cachedUser, int32_t pwCached);
    void (*ADError)(const char16_t *title, const char16_t *body);
    void (*ADScanComplete)(void *list);
    void (*ADAutoAddComplete)(void *list);
    void (*RunStarted)(int32_t willUseWebService, int64_t durationTicks);
    void (*PkgProgress)(int64_t written, int64_t total);
    void (*PkgComplete)(const char16_t *filenameOrNull);
    void (*PkgError)(void);
    void (*UpProgress)(double percent, int64_t etaTicks, int32_t haveEta);
    void (*UpComplete)(int32_t status);
    void (*UpError)(const char16_t *msg, int32_t reconnecting, int32_t reason);
    int32_t (*UnityPw)(const char16_t *name);
    int32_t (*UnityRange)(const char16_t *name, int64_t beginTicks, int64_t durationTicks);
    void (*CollectorInfo)(int32_t status);
} Callbacks;

/* CommandLineOptions bits the engine reads; the others are only kept. */
#define OPT_USE_PDH           0x20000000
#define OPT_IGNORE_DUPLICATES 0x00400000
#define OPT_NO_WEB_SERVICE    0x00100000
#define OPT_SMOKE_TEST        0x00080000
#define OPT_ANONYMIZE         0x00000800

/* Prompt answers (MessageBoxPromptResult and ...QuitContinue). */
#define PROMPT_OK 1
#define PROMPT_QUIT 3
/* ...QuitContinue 2: continue and ignore; taken like continue, the loop asks once per target. */

#define PROTO_WMI 1
#define PROTO_SSH 2
#define PROTO_VMWARE 3
#define PROTO_PDH 4
#define PROTO_UNITY 7

/* What GetTargetStatus answers. DotNetPLog's poll report reads 4 and 5 as an error. (The managed
 * TargetStatus enum names its own value 2 a communication error; the engine does not answer 2.) */
enum { TS_CONNECTING = 0, TS_CONNECTED = 1, TS_CANCELLED = 3, TS_FAILED = 4 };

typedef struct { int n, cap; char16_t **s; } StrList;

typedef struct Machine Machine;

typedef struct {
    char16_t *name, *serial;
    uint32_t id;
    uint64_t blockSize, blocks;
    Machine *machine;
    void *target;
    int removed;                   /* RemoveDevices: left out of the run's record and package */
} Device;

typedef struct { uint32_t id; char16_t *name; uint64_t bitsPerSecond; } Nic;

struct Machine {
    char16_t *name, *os, *manufacturer, *model, *serviceTag, *cpu;
    int32_t cpus, cores, isVirtual, if100Mb, if1Gb, if10Gb;
    uint32_t id;
    double memoryMBs;
    int nNics, nDevices;
    Nic *nics;
    Device **devices;
};

typedef struct Target {
    char16_t *name;                /* the address, the host name or the first file's name */
    int protocol, options, local;
    volatile int status, cancelled, removed;
    StrList files;                 /* file targets: the primary file, then the list */
    Machine *machine;
    int noClientCert;
    StrList certFiles;
    char16_t *user;                /* the user name its credentials used */
} Target;

extern pthread_mutex_t lock;
extern pthread_cond_t wake;        /* broadcast on every cancel, resume, retry and close */
extern Callbacks cb;
extern volatile int closing;
extern int32_t runFlags;
extern char *workDir;              /* ChangeWorkingDirectory, or NULL for the current folder */
extern int saveConfig;
extern char16_t *credUser, *credPassword;
extern int credSet;
extern char16_t *unityPassword;
extern int unitySet;
extern int64_t unityBegin, unityDuration;
extern Target **targets;
extern int nTargets;
extern char *lastOutput;           /* the latest run's output file */

/* plog.c */
size_t u16len(const char16_t *s);
char16_t *u16dup(const char16_t *s);
char16_t *u16(const char *utf8);
char *u8(const char16_t *s);
char16_t *u16fmt(const char *fmt, ...);
int u16casecmp(const char16_t *a, const char16_t *b);
void listAdd(StrList *l, const char16_t *s);
void enqueue(void (*run)(void *), void *arg);
char *outPath(const char *name);
int64_t nowTicks(void);          /* DateTime ticks, UTC */
struct timespec after(long ms);
int waitUntil(const struct timespec *deadline, volatile int *flag);

/* targets.c */
int stopped(Target *t);
Target *newTarget(const char16_t *name, int protocol, int local);
int connectServer(Target *t, const char16_t *address);
void writeTargets(FILE *f);

#pragma GCC visibility pop
