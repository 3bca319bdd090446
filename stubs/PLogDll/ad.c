/*
 * PLogDll.dll stand-in (see plog.c): Active Directory. There is no directory server here: the
 * search reads the directory from the plain text file that the environment variable
 * PLOG_AD_DIRECTORY names, one server a line: name, operating system, host name. Auto-connect then
 * connects the chosen servers one after another (the engine's only target loop).
 */
#define _GNU_SOURCE
#include <stdlib.h>
#include <string.h>
#include "plog.h"

typedef struct {                   /* DotNetPLog ActiveDirectorySystemStruct */
    const char16_t *name, *os, *hostname;
    int32_t tryToAutoConnect, attempted, failed;
    const char16_t *status;
    void *target;
} ADSystem;
_Static_assert(sizeof(ADSystem) == 56, "ActiveDirectorySystemStruct");

typedef struct { int n; ADSystem *e; } ADList;   /* never freed: DotNetPLog keeps the handle */

typedef struct { int prompt, serversOnly; } Search;

static volatile int loopActive, resumeLoop, retryLoop;

static char *trim(char *s)
{
    if (!s)
        return "";
    s += strspn(s, " \t");
    size_t n = strcspn(s, "\r\n");
    while (n && (s[n - 1] == ' ' || s[n - 1] == '\t'))
        n--;
    s[n] = 0;
    return s;
}

static void searchJob(void *arg)
{
    Search *s = arg;
    int prompt = s->prompt, serversOnly = s->serversOnly;
    free(s);
    if (prompt && cb.ADCredPrompt(credUser, credPassword != NULL) != PROMPT_OK)
        return;
    const char *path = getenv("PLOG_AD_DIRECTORY");
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    if (!f) {
        char16_t *body = path && *path ? u16fmt("The directory file %s cannot be read.", path)
                                       : u16("No directory server can be reached.");
        cb.ADError(u"Active Directory", body);
        free(body);
        return;
    }
    ADList *l = calloc(1, sizeof *l);
    char line[1024];
    while (fgets(line, sizeof line, f)) {
        char *field[3] = { line, NULL, NULL };
        for (int i = 1; i < 3 && field[i - 1]; i++)
            if ((field[i] = strchr(field[i - 1], ',')))
                *field[i]++ = 0;
        char *name = trim(field[0]), *os = trim(field[1]), *host = trim(field[2]);
        if (!*name || (serversOnly && !strcasestr(os, "server")))
            continue;
        l->e = realloc(l->e, (l->n + 1) * sizeof *l->e);
        l->e[l->n++] = (ADSystem){ u16(name), u16(os), u16(*host ? host : name), .status = u"" };
    }
    fclose(f);
    cb.ADScanComplete(l);
}

/* The directory file stands for the server and domain given. */
void PerformActiveDirectorySearch(const char16_t *server, const char16_t *domain, int32_t prompt, int32_t serversOnly)
{
    Search *s = malloc(sizeof *s);
    *s = (Search){ prompt, serversOnly };
    enqueue(searchJob, s);
}

int32_t GetActiveDirectorySystemListCount(ADList *l) { return l ? l->n : 0; }

void GetActiveDirectorySystem(ADList *l, int32_t i, ADSystem *out)
{
    if (l && out && i >= 0 && i < l->n)
        *out = l->e[i];
}

/* Only TryToAutoConnect is written back; the other fields arrive empty. */
void SetActiveDirectorySystem(ADList *l, int32_t i, const ADSystem *in)
{
    if (l && in && i >= 0 && i < l->n)
        l->e[i].tryToAutoConnect = in->tryToAutoConnect;
}

/* Connects each chosen server, named by its directory name, at its host name. After a discovery
 * error the loop waits for ResumeTargetLoop or RetryTargetLoop; after a user's cancel it asks
 * whether to quit. The results go to a fresh list. */
static void autoConnectJob(void *arg)
{
    ADList *l = arg, *r = calloc(1, sizeof *r);
    r->e = calloc(l->n, sizeof *r->e);
    loopActive = 1;
    int quit = 0;
    for (int i = 0; i < l->n && !closing; i++, r->n++) {
        ADSystem *e = &r->e[i];
        *e = l->e[i];
        e->tryToAutoConnect = 0;
        e->status = u"Not attempted";
        if (!l->e[i].tryToAutoConnect || quit)
            continue;
        Target *t;
        do {
            resumeLoop = retryLoop = 0;
            t = newTarget(e->name, PROTO_WMI, 0);
            connectServer(t, e->hostname);
        } while (t->status == TS_FAILED && !t->removed && waitUntil(NULL, &resumeLoop) && retryLoop && !closing);
        if (t->status == TS_CANCELLED && !closing)
            quit = cb.QuitErrant() == PROMPT_QUIT;   /* 1 and 2 go on */
        e->attempted = 1;
        e->failed = t->status != TS_CONNECTED;
        e->status = !e->failed ? u"Connected" : t->status == TS_CANCELLED ? u"Cancelled" : u"Failed";
        e->target = t;
    }
    loopActive = 0;
    if (!closing)
        cb.ADAutoAddComplete(r);
}

void AutoConnectToActiveDirectorySystems(ADList *l)
{
    if (l)
        enqueue(autoConnectJob, l);
}

/* Harmless when no loop waits. */
void ResumeTargetLoop(void)
{
    pthread_mutex_lock(&lock);
    resumeLoop = loopActive;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
}

void RetryTargetLoop(void)
{
    pthread_mutex_lock(&lock);
    resumeLoop = retryLoop = loopActive;
    pthread_cond_broadcast(&wake);
    pthread_mutex_unlock(&lock);
}
