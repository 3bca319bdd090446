/*
 * Stand-in for PLogDll.dll, the native collection engine that DotNetPLog P/Invokes. The real engine
 * cannot be had; this plain replacement keeps what the managed side hands it and calls back in the
 * order the managed code expects. Built as a shared object named exactly PLogDll.dll
 * (see stubs/Makefile). Strings cross as UTF-16 (char16_t).
 */
#include <stdint.h>
#include <stdio.h>
#include <uchar.h>

typedef void (*UnhandledExceptionHandler)(void);

static UnhandledExceptionHandler on_unhandled_exception;

void InitializePLogLibrary(UnhandledExceptionHandler handler)
{
    on_unhandled_exception = handler;
}

static void trace(const char *level, const char16_t *msg)
{
    fprintf(stderr, "PLog %s: ", level);
    for (; msg && *msg; msg++)
        fputc(*msg < 0x80 ? (int)*msg : '?', stderr);
    fputc('\n', stderr);
}

void TraceInfo(const char16_t *msg) { trace("info", msg); }

const char16_t *GetDllVersion(void)
{
    return u"0.0.0 (stand-in)";
}
