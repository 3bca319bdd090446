/*
 * PLogDll.dll stand-in (see plog.c): targets, their machines and devices, credentials, VMware.
 * A target, machine or device is never freed: DotNetPLog keys its objects on their addresses.
 */
#include <dirent.h>
#include <netdb.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>
#include <unistd.h>
#include "plog.h"

Target **targets;
int nTargets;
static int capTargets;
char16_t *credUser, *credPassword;
int credSet;
static char16_t *sudoPassword, *suUser, *suPassword;
char16_t *unityPassword;
int unitySet;
int64_t unityBegin, unityDuration;
static uint32_t nextId = 1;

typedef struct { int n; Device **d; } DeviceList;

typedef struct {                   /* DotNetPLog DeviceStruct */
    const char16_t *name; uint32_t id; void *machine, *target;
    uint64_t blockSize, blocks, blocksFree, blocksUsed;
    int32_t clusterStatus; uint32_t clusterId; const char16_t *serial;
} DeviceStruct;
_Static_assert(sizeof(DeviceStruct) == 80, "DeviceStruct");

typedef struct {                   /* DotNetPLog MachineStruct */
    const char16_t *name, *os, *protocol, *manufacturer, *model, *serviceTag, *domain, *cluster, *cpu;
    int32_t cpus, cores; uint32_t id, guestVMs;
    int32_t noSplitLatency, noQueueDepth, noSaturatedCores, if1Gb, if10Gb, if100Mb, hostsVMs, isVirtual;
    double memoryMBs;
} MachineStruct;
_Static_assert(sizeof(MachineStruct) == 128, "MachineStruct");

typedef struct { uint32_t id; const char16_t *name; uint64_t bitsPerSecond; } NetworkInterfaceStruct;

/* ---- the target list ---- */

Target *newTarget(const char16_t *name, int protocol, int local)
{
    Target *t = calloc(1, sizeof *t);
    t->name = u16dup(name ? name : u"");
    t->protocol = protocol;
    t->local = local;
    pthread_mutex_lock(&lock);
    if (nTargets == capTargets)
        targets = realloc(targets, (capTargets = capTargets * 2 + 8) * sizeof *targets);
    targets[nTargets++] = t;
    pthread_mutex_unlock(&lock);
    return t;
}

static void removeTarget(Target *t)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++)
        if (targets[i] == t)
            memmove(targets + i, targets + i + 1, (--nTargets - i) * sizeof *targets);
    t->removed = 1;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
}

int stopped(Target *t) { return closing || t->cancelled || t->removed; }

const char16_t *GetTargetName(Target *t) { return t ? t->name : NULL; }
int32_t GetTargetStatus(Target *t) { return t ? t->status : TS_CONNECTING; }
int32_t GetTargetProtocol(Target *t) { return t ? t->protocol : 0; }
int32_t IsTargetLocal(Target *t) { return t ? t->local : 0; }
int32_t GetNumberOfTargets(void) { return nTargets; }

void *GetTargetAt(int32_t index)
{
    pthread_mutex_lock(&lock);
    Target *t = index >= 0 && index < nTargets ? targets[index] : NULL;
    pthread_mutex_unlock(&lock);
    return t;
}

void ClearAllTargets(void)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++)
        targets[i]->removed = 1;
    nTargets = 0;
    free(lastOutput);
    lastOutput = NULL;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
}

int32_t CancelConnection(Target *t)
{
    if (!t)
        return 0;
    t->cancelled = 1;
    t->status = TS_CANCELLED;
    removeTarget(t);
    return 1;
}

/* ---- machines and devices ---- */

static Machine *newMachine(const char16_t *name)
{
    Machine *m = calloc(1, sizeof *m);
    m->name = u16dup(name);
    m->os = m->manufacturer = m->model = m->serviceTag = m->cpu = u"";
    m->id = nextId++;
    return m;
}

static void addDevice(Machine *m, Target *t, const char16_t *name, const char16_t *serial,
                      uint64_t blockSize, uint64_t blocks)
{
    Device *d = calloc(1, sizeof *d);
    d->name = u16dup(name);
    d->serial = serial ? u16dup(serial) : u"";
    d->id = nextId++;
    d->blockSize = blockSize;
    d->blocks = blocks;
    d->machine = m;
    d->target = t;
    m->devices = realloc(m->devices, (m->nDevices + 1) * sizeof *m->devices);
    m->devices[m->nDevices++] = d;
}

int32_t GetCountOfNewDevices(DeviceList *l) { return l ? l->n : 0; }
void *GetNewDeviceHandleFromList(DeviceList *l, int32_t i) { return l && i >= 0 && i < l->n ? l->d[i] : NULL; }

/* No device is shared between machines here, so each is its own cluster id (a shared disk would
 * report the same id on every machine that sees it). */
void GetDeviceFromHandle(Device *d, DeviceStruct *out)
{
    if (!d || !out)
        return;
    *out = (DeviceStruct){ .name = d->name, .id = d->id, .machine = d->machine, .target = d->target,
        .blockSize = d->blockSize, .blocks = d->blocks, .clusterId = d->id, .serial = d->serial };
}

void GetMachineFromHandle(Machine *m, MachineStruct *out)
{
    if (!m || !out)
        return;
    *out = (MachineStruct){ .name = m->name, .os = m->os, .protocol = u"", .manufacturer = m->manufacturer,
        .model = m->model, .serviceTag = m->serviceTag, .domain = u"", .cluster = u"", .cpu = m->cpu,
        .cpus = m->cpus, .cores = m->cores, .id = m->id, .if1Gb = m->if1Gb, .if10Gb = m->if10Gb,
        .if100Mb = m->if100Mb, .isVirtual = m->isVirtual, .memoryMBs = m->memoryMBs };
}

int32_t GetNumberOfNetworkInterfaces(Machine *m) { return m ? m->nNics : 0; }
const char16_t *GetMachineName(Machine *m) { return m ? m->name : NULL; }

void GetNetworkInterfaceByIndex(Machine *m, int32_t i, NetworkInterfaceStruct *out)
{
    if (m && out && i >= 0 && i < m->nNics)
        *out = (NetworkInterfaceStruct){ m->nics[i].id, m->nics[i].name, m->nics[i].bitsPerSecond };
}

void RemoveDevices(Device *const *devices, int32_t len)
{
    for (int i = 0; devices && i < len; i++)
        if (devices[i])
            devices[i]->removed = 1;
}

/* ---- this machine, from uname, /proc and /sys ---- */

static long long readNumber(const char *path)
{
    FILE *f = fopen(path, "r");
    long long v = 0;
    if (f && fscanf(f, "%lld", &v) != 1)
        v = 0;
    if (f)
        fclose(f);
    return v;
}

static char16_t *readText(const char *path)
{
    char buf[256] = "";
    FILE *f = fopen(path, "r");
    if (f && fgets(buf, sizeof buf, f))
        buf[strcspn(buf, "\n")] = 0;
    if (f)
        fclose(f);
    return u16(buf);
}

static Machine *localMachine(Target *t)
{
    struct utsname u;
    char line[8192], path[512];
    uname(&u);
    Machine *m = newMachine(t->name);
    m->os = u16fmt("%s %s", u.sysname, u.release);
    m->manufacturer = readText("/sys/class/dmi/id/sys_vendor");
    m->model = readText("/sys/class/dmi/id/product_name");
    m->serviceTag = readText("/sys/class/dmi/id/product_serial");
    m->cores = sysconf(_SC_NPROCESSORS_ONLN);
    FILE *f = fopen("/proc/cpuinfo", "r");
    while (f && fgets(line, sizeof line, f)) {
        char *v = strchr(line, ':');
        v = v ? v + 2 : line;
        v[strcspn(v, "\n")] = 0;
        if (!strncmp(line, "model name", 10) && !*m->cpu)
            m->cpu = u16(v);
        if (!strncmp(line, "physical id", 11) && atoi(v) + 1 > m->cpus)
            m->cpus = atoi(v) + 1;
        if (!strncmp(line, "flags", 5) && strstr(v, "hypervisor"))
            m->isVirtual = 1;
    }
    if (f)
        fclose(f);
    if (!m->cpus)
        m->cpus = 1;
    f = fopen("/proc/meminfo", "r");
    long long kb = 0;
    while (f && fgets(line, sizeof line, f) && sscanf(line, "MemTotal: %lld", &kb) != 1)
        ;
    if (f)
        fclose(f);
    m->memoryMBs = kb / 1024.0;

    DIR *dir = opendir("/sys/class/net");
    for (struct dirent *e; dir && (e = readdir(dir));) {
        if (e->d_name[0] == '.' || !strcmp(e->d_name, "lo"))
            continue;
        snprintf(path, sizeof path, "/sys/class/net/%s/speed", e->d_name);
        long long mbps = readNumber(path);
        m->nics = realloc(m->nics, (m->nNics + 1) * sizeof *m->nics);
        m->nics[m->nNics++] = (Nic){ nextId++, u16(e->d_name), mbps > 0 ? mbps * 1000000 : 0 };
        m->if100Mb += mbps == 100;
        m->if1Gb += mbps == 1000;
        m->if10Gb += mbps == 10000;
    }
    if (dir)
        closedir(dir);

    dir = opendir("/sys/block");
    for (struct dirent *e; dir && (e = readdir(dir));) {
        if (e->d_name[0] == '.' || !strncmp(e->d_name, "loop", 4))
            continue;
        snprintf(path, sizeof path, "/sys/block/%s/size", e->d_name);   /* in 512-byte sectors */
        long long sectors = readNumber(path);
        snprintf(path, sizeof path, "/sys/block/%s/queue/logical_block_size", e->d_name);
        long long blockSize = readNumber(path);
        if (sectors <= 0 || blockSize <= 0)
            continue;
        snprintf(path, sizeof path, "/sys/block/%s/device/serial", e->d_name);
        char16_t *name = u16(e->d_name), *serial = readText(path);
        addDevice(m, t, name, serial, blockSize, sectors * 512 / blockSize);
        free(name);
        free(serial);
    }
    if (dir)
        closedir(dir);
    return m;
}

/* ---- connecting ---- */

static void finish(Target *t, int status)
{
    if (t->cancelled)
        return;
    t->status = status;
    if (!stopped(t))
        cb.Complete(t, status != TS_CONNECTED);
}

static void reportDevices(Target *t, Machine *m)
{
    DeviceList l = { 0, malloc((m->nDevices + 1) * sizeof *l.d) };
    for (int i = 0; i < m->nDevices; i++)
        if (!m->devices[i]->removed)
            l.d[l.n++] = m->devices[i];
    t->machine = m;
    if (l.n && !stopped(t))
        cb.NewDevice(t, &l);
    free(l.d);
}

/* Answers 1 and reports it when another connected target is the same system. */
static int duplicate(Target *t)
{
    int dup = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets && !(runFlags & OPT_IGNORE_DUPLICATES); i++)
        dup |= targets[i] != t && targets[i]->status == TS_CONNECTED && targets[i]->local == t->local
               && (t->local || u16casecmp(targets[i]->name, t->name) == 0);
    pthread_mutex_unlock(&lock);
    if (dup) {
        char *name = u8(t->name);
        char16_t *body = u16fmt("%s is already connected.", name);
        cb.Duplicate(t, u"Duplicate target", body);
        free(name);
        free(body);
        finish(t, TS_FAILED);
        removeTarget(t);
    }
    return dup;
}

static int cancelledByUser(Target *t)
{
    t->status = TS_CANCELLED;
    removeTarget(t);
    cb.Cancelled(t);
    return 0;
}

/* The prompts a server or array needs before connecting; answers 0 when the user cancelled. */
static int askCredentials(Target *t)
{
    if (!credSet && cb.CredPrompt(t->name, t->protocol, credUser, credPassword != NULL) != PROMPT_OK)
        return cancelledByUser(t);
    if (t->protocol == PROTO_UNITY && !stopped(t)) {
        if (!unitySet && cb.UnityPw(t->name) != PROMPT_OK)
            return cancelledByUser(t);
        int64_t week = 7 * 24 * 3600 * 10000000LL;
        if (cb.UnityRange(t->name, unityDuration ? unityBegin : nowTicks() - week,
                          unityDuration ? unityDuration : week) != PROMPT_OK)
            return cancelledByUser(t);
    }
    return !stopped(t);
}

/* Remote servers and arrays: announce, prompt, resolve the address, then one machine named by
 * the target's name. Answers the final status. */
int connectServer(Target *t, const char16_t *address)
{
    if (stopped(t))
        return t->status;
    cb.Connecting(t->name, t);
    if (duplicate(t) || !askCredentials(t))
        return t->status;
    t->user = u16dup(credUser);
    cb.Progress(t, u"Resolving the address", 1, 3);
    char *a = u8(address);
    struct addrinfo *ai = NULL;
    int rc = getaddrinfo(a, NULL, NULL, &ai);
    if (rc == 0)
        freeaddrinfo(ai);
    else if (!stopped(t)) {
        char16_t *body = u16fmt("The address \"%s\" could not be resolved: %s", a, gai_strerror(rc));
        cb.DiscoveryError(t, u"Communication error", body, 0);
        free(body);
    }
    free(a);
    if (rc != 0) {
        finish(t, TS_FAILED);
        return t->status;
    }
    if (stopped(t))
        return t->status;
    cb.Progress(t, u"Reading the system", 2, 3);
    Machine *m = newMachine(t->name);
    addDevice(m, t, t->name, NULL, 0, 0);
    reportDevices(t, m);
    if (!stopped(t))
        cb.Progress(t, u"Connected", 3, 3);
    finish(t, TS_CONNECTED);
    return t->status;
}

static void connectServerJob(void *arg) { connectServer(arg, ((Target *)arg)->name); }

static void connectLocalJob(void *arg)
{
    Target *t = arg;
    if (stopped(t))
        return;
    cb.Connecting(t->name, t);
    if (duplicate(t))
        return;
    cb.Progress(t, u"Reading the system", 1, 2);
    reportDevices(t, localMachine(t));
    if (!stopped(t))
        cb.Progress(t, u"Connected", 2, 2);
    finish(t, TS_CONNECTED);
}

/* File targets: each file must exist and be readable. */
static void connectFilesJob(void *arg)
{
    Target *t = arg;
    if (stopped(t))
        return;
    cb.Connecting(t->name, t);
    char *missing = t->files.n ? NULL : strdup("(no file given)");
    for (int i = 0; i < t->files.n && !missing && !stopped(t); i++) {
        cb.Progress(t, t->files.s[i], i, t->files.n);
        char *path = u8(t->files.s[i]);
        FILE *f = fopen(path, "rb");
        if (f)
            fclose(f), free(path);
        else
            missing = path;
    }
    if (missing && !stopped(t)) {
        char16_t *body = u16fmt("The file %s cannot be read.", missing);
        cb.DiscoveryError(t, u"File error", body, 0);
        free(body);
    } else if (!stopped(t))
        cb.Progress(t, u"Files checked", t->files.n, t->files.n);
    finish(t, missing ? TS_FAILED : TS_CONNECTED);
    free(missing);
}

void AddLocalSystem(void)
{
    struct utsname u;
    uname(&u);
    char16_t *name = u16(u.nodename);
    enqueue(connectLocalJob, newTarget(name, runFlags & OPT_USE_PDH ? PROTO_PDH : PROTO_WMI, 1));
    free(name);
}

void AddRemoteTargetServer(const char16_t *address, int32_t protocol, int32_t options)
{
    Target *t = newTarget(address, protocol, 0);
    t->options = options;
    credSet = unitySet = 0;        /* each new server or array gives its own credentials */
    enqueue(connectServerJob, t);
}

/* A file target is named after its primary (or first) file. */
static void addFileTarget(int protocol, const char16_t *primary, StrList *files)
{
    StrList all = { 0 };
    if (primary)
        listAdd(&all, primary);
    for (int i = 0; files && i < files->n; i++)
        listAdd(&all, files->s[i]);
    const char16_t *name = all.n ? all.s[0] : u"";
    for (const char16_t *p = name; *p; p++)
        if (*p == '/' || *p == '\\')
            name = p + 1;
    Target *t = newTarget(name, protocol, 0);
    t->files = all;
    enqueue(connectFilesJob, t);
}

void AddVmax1_2Target(const char16_t *db, StrList *files) { addFileTarget(10, db, files); }
void AddVmax3Target(const char16_t *db, StrList *files) { addFileTarget(11, db, files); }
void AddVnxTarget(const char16_t *zip, StrList *files) { addFileTarget(9, zip, files); }
void AddAvamarTarget(const char16_t *file) { addFileTarget(13, file, NULL); }
void AddCommvaultTarget(const char16_t *file) { addFileTarget(18, file, NULL); }
void AddVeeamTarget(const char16_t *file) { addFileTarget(20, file, NULL); }
void AddNetbackupTarget(StrList *files) { addFileTarget(15, NULL, files); }
void AddNetworkerTarget(StrList *files) { addFileTarget(14, NULL, files); }
void AddTsmTarget(StrList *files) { addFileTarget(19, NULL, files); }

/* ---- credentials: copied, since the managed side zeroes its buffers after the call ---- */

static void keep(char16_t **slot, const char16_t *value)
{
    if (*slot)
        memset(*slot, 0, u16len(*slot) * sizeof **slot);
    free(*slot);
    *slot = u16dup(value);
}

void SetCredentials(const char16_t *user, const char16_t *password)
{
    keep(&credUser, user);
    keep(&credPassword, password);
    credSet = 1;
}

void SetCredentialsLinux(const char16_t *user, const char16_t *password, const char16_t *sudo,
                         const char16_t *su, const char16_t *suPw)
{
    SetCredentials(user, password);
    keep(&sudoPassword, sudo);
    keep(&suUser, su);
    keep(&suPassword, suPw);
}

void SetSudoPassword(const char16_t *password, int32_t useCached)
{
    if (password || !useCached)
        keep(&sudoPassword, password);
}

void SetUnityServicePassword(const char16_t *password)
{
    keep(&unityPassword, password);
    unitySet = 1;
}

/* The second value is a duration (DotNetPLog sends it under the name "end"). */
void SetUnityArchiveRange(int64_t beginTicks, int64_t durationTicks)
{
    unityBegin = beginTicks;
    unityDuration = durationTicks;
}

/* ---- VMware: no vCenter is reached here, so no certificate or cluster prompt is raised ---- */

void VmwareDoNotUseClientSslCert(Target *t) { if (t) t->noClientCert = 1; }
void ShowWindowsCredentialStoreAndLetUserPickSslClientCert(Target *t) {}

/* Answers TargetManagerVmwareSetCertFromFilenamesResult from the PEM blocks in the files. */
int32_t VmwareLoadCertsFromFilenames(Target *t, const char16_t *const *files, int32_t len)
{
    int cert = 0, key = 0;
    char line[4096];
    for (int i = 0; i < len; i++) {
        char *path = u8(files[i]);
        FILE *f = path ? fopen(path, "r") : NULL;
        free(path);
        if (!f)
            return 0;
        while (fgets(line, sizeof line, f)) {
            cert |= strstr(line, "-----BEGIN CERTIFICATE-----") != NULL;
            key |= strstr(line, "-----BEGIN") && strstr(line, "PRIVATE KEY-----");
        }
        fclose(f);
    }
    if (!cert && !key)
        return 1;
    if (!cert || !key)
        return cert ? 3 : 2;
    for (int i = 0; t && i < len; i++)
        listAdd(&t->certFiles, files[i]);
    return 4;
}

void VmwareRetryConnection(Target *t)
{
    if (t && !t->cancelled) {
        t->status = TS_CONNECTING;
        enqueue(connectServerJob, t);
    }
}

int32_t GetVmwareClusterCount(void *clusters) { return 0; }
void GetVMwareClusterDescriptor(void *clusters, int32_t index, void *out) {}
void SetVMwareClusterDescriptorSelection(void *clusters, int32_t index, int32_t selected) {}

/* ---- the record of the targets, for the run's output file and the package manifest ---- */

void writeTargets(FILE *f)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nTargets; i++) {
        Target *t = targets[i];
        char *name = u8(t->name);
        fprintf(f, "target %s protocol %d status %d%s\n", name, t->protocol, t->status, t->local ? " local" : "");
        free(name);
        for (int j = 0; j < t->files.n; j++) {
            char *file = u8(t->files.s[j]);
            fprintf(f, "  file %s\n", file);
            free(file);
        }
        for (int j = 0; t->machine && j < t->machine->nDevices; j++) {
            Device *d = t->machine->devices[j];
            char *dev = u8(d->name);
            if (!d->removed)
                fprintf(f, "  device %s blocks %llu blocksize %llu\n", dev,
                        (unsigned long long)d->blocks, (unsigned long long)d->blockSize);
            free(dev);
        }
    }
    pthread_mutex_unlock(&lock);
}
