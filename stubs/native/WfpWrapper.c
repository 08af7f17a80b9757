/*
 * Stand-in for WfpWrapper.dll, the user-mode side of the Windows Filtering Platform callout
 * driver. Windows and its filter driver are a host and a device missing here, so this plain
 * stand-in takes the traffic the driver would have seen from a text file instead of the network.
 *
 * Settings (environment variables):
 *   DORNEVEX_WFP_TRAFFIC  file (or FIFO) that the native thread follows like `tail -f`,
 *                         one event per line:
 *                           http <host> <path> <pid> <port>   -> delHttp
 *                           dns <hex bytes of a DNS answer>    -> delDnsInfo
 *                           online 0|1                         -> delOnlineInfo
 *   DORNEVEX_WFP_LOG      file that gets one line per event: the event line, " => ", the verdict
 *                         the callback returned and, for http, the blocking-page path it gave back
 *                         ("-" for none). Without it the lines go to stderr.
 *
 * Exports follow TeldaVik/Filtering/WfpWrapper.cs: cdecl, Win32 BOOL (4 bytes), BSTR as Mono builds it on Linux
 * (malloc'ed, UTF-16 characters preceded by their length in bytes as 4 bytes).
 */
/* The exports open and close would clash with the C library's, whose declarations are renamed
   away here; this file never calls them by those names. */
#define open libc_open
#define close libc_close
#include <fcntl.h>
#include <unistd.h>
#undef open
#undef close
#include <iconv.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t *BSTR;
typedef int32_t BOOL;

typedef uint16_t (*delHttp)(BSTR host, BSTR path, BSTR *blockingPage, uint32_t processId, uint16_t uiPort,
                            BOOL isIpV4, uint32_t calloutId, uint16_t layerId, uint16_t *iAgeDeXmlDefaultAge,
                            uint16_t *iAgeDeXmlReason, BOOL *bNeedAgeDeXmlMeta);
typedef uint16_t (*delExtra)(void *info, uint16_t infoLength, BSTR *blockingPage, uint32_t processId,
                             uint32_t calloutId, uint16_t layerId);
typedef uint16_t (*delContentType)(BSTR host, BSTR path, BSTR contentType, BSTR *blockingPage,
                                   uint32_t processId, uint32_t calloutId, uint16_t layerId);
typedef uint16_t (*delAgeXml)(BSTR host, BSTR path, BSTR *blockingPage, uint32_t processId,
                              uint32_t calloutId, uint16_t layerId);
typedef uint16_t (*delDnsInfo)(void *data, uint16_t dataLength);
typedef uint16_t (*delOnlineInfo)(BOOL onlineStatus);

typedef struct {
    delHttp onHttp;
    delExtra onExtra;
    delContentType onContentType;
    delAgeXml onAge;
    delDnsInfo onDnsInfo;
    delOnlineInfo onOnline;
    BOOL opened;
    uint32_t processId;
    BOOL parentMode;
    pthread_t thread;
    volatile int running;
    FILE *source;      /* traffic source, kept across stop/start so a resume goes on where it was;
                          a FILE so that fclose closes it (close is an export here) */
    FILE *log;
    uint32_t events;   /* numbers the events; passed as calloutId */
    char pending[1 << 18]; /* a dns line of 65535 bytes is 131076 characters */
    size_t pendingLen;
} WfpWrapper;

static BSTR bstr_from_utf8(const char *s)
{
    size_t inLeft = strlen(s), outSize = inLeft * 2, outLeft = outSize;
    char *mem = malloc(4 + outSize + 2), *out = mem + 4, *in = (char *)s;
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    *(uint32_t *)mem = (uint32_t)(outSize - outLeft);
    out[0] = out[1] = 0;
    return (BSTR)(mem + 4);
}

static void bstr_free(BSTR b)
{
    if (b)
        free((char *)b - 4);
}

static char *bstr_to_utf8(BSTR b)
{
    size_t inLeft = ((uint32_t *)b)[-1], outLeft = inLeft * 2 + 1;
    char *res = calloc(1, outLeft), *out = res, *in = (char *)b;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    return res;
}

static void onHttpLine(WfpWrapper *w, char *args, const char *line)
{
    char host[1024], path[4096];
    unsigned pid, port;
    if (sscanf(args, "%1023s %4095s %u %u", host, path, &pid, &port) != 4 || !w->onHttp) {
        fprintf(w->log, "%s => ignored\n", line);
        return;
    }
    BSTR bHost = bstr_from_utf8(host), bPath = bstr_from_utf8(path), page = NULL;
    uint16_t ageDefault = 0, ageReason = 0;
    BOOL needMeta = 0;
    uint16_t verdict = w->onHttp(bHost, bPath, &page, pid, (uint16_t)port, strchr(host, ':') == NULL,
                                 ++w->events, 0, &ageDefault, &ageReason, &needMeta);
    char *pagePath = page ? bstr_to_utf8(page) : NULL;
    fprintf(w->log, "%s => %u %s\n", line, verdict, pagePath && *pagePath ? pagePath : "-");
    free(pagePath);
    bstr_free(page);
    bstr_free(bHost);
    bstr_free(bPath);
}

static void onDnsLine(WfpWrapper *w, char *args, const char *line)
{
    unsigned char data[65535];
    unsigned byte;
    int used;
    uint16_t len = 0;
    while (len < sizeof data && sscanf(args, " %2x%n", &byte, &used) == 1) {
        data[len++] = (unsigned char)byte;
        args += used;
    }
    if (!w->onDnsInfo) {
        fprintf(w->log, "%s => ignored\n", line);
        return;
    }
    fprintf(w->log, "%s => %u\n", line, w->onDnsInfo(data, len));
}

static void onLine(WfpWrapper *w, char *line)
{
    char kind[16];
    int used;
    if (sscanf(line, "%15s%n", kind, &used) != 1)
        return;
    char *args = line + used;
    if (strcmp(kind, "http") == 0)
        onHttpLine(w, args, line);
    else if (strcmp(kind, "dns") == 0)
        onDnsLine(w, args, line);
    else if (strcmp(kind, "online") == 0 && w->onOnline)
        fprintf(w->log, "%s => %u\n", line, w->onOnline(atoi(args) != 0));
    else
        fprintf(w->log, "%s => ignored\n", line);
    fflush(w->log);
}

/* Follows the traffic file like `tail -f`: complete lines are handed on, then it waits for more. */
static void *nativeThread(void *arg)
{
    WfpWrapper *w = arg;
    const char *path = getenv("DORNEVEX_WFP_TRAFFIC");
    while (w->running) {
        /* Non-blocking, so a FIFO without a writer does not hold up stopNativeThread. */
        int fd = w->source || !path ? -1 : openat(AT_FDCWD, path, O_RDONLY | O_NONBLOCK);
        if (fd >= 0)
            w->source = fdopen(fd, "r");
        ssize_t n = w->source ? read(fileno(w->source), w->pending + w->pendingLen,
                                     sizeof w->pending - 1 - w->pendingLen) : 0;
        if (n <= 0) {
            usleep(50000);
            continue;
        }
        w->pendingLen += n;
        w->pending[w->pendingLen] = 0;
        char *start = w->pending, *nl;
        while ((nl = strchr(start, '\n')) != NULL) {
            *nl = 0;
            if (nl > start && nl[-1] == '\r')
                nl[-1] = 0;
            onLine(w, start);
            start = nl + 1;
        }
        w->pendingLen -= start - w->pending;
        memmove(w->pending, start, w->pendingLen);
    }
    return NULL;
}

void *CreateWfpWrapper(void)
{
    WfpWrapper *w = calloc(1, sizeof(WfpWrapper));
    const char *logPath = getenv("DORNEVEX_WFP_LOG");
    w->log = logPath ? fopen(logPath, "a") : NULL;
    if (!w->log)
        w->log = stderr;
    return w;
}

void stopNativeThread(WfpWrapper *w)
{
    if (w->running) {
        w->running = 0;
        pthread_join(w->thread, NULL);
    }
}

void startNativeThread(WfpWrapper *w)
{
    if (!w->running) {
        w->running = 1;
        pthread_create(&w->thread, NULL, nativeThread, w);
    }
}

void DisposeWfpWrapper(WfpWrapper *w)
{
    stopNativeThread(w);
    if (w->source)
        fclose(w->source);
    if (w->log != stderr)
        fclose(w->log);
    free(w);
}

void invokeDebug(WfpWrapper *w)
{
    fprintf(w->log, "debug opened=%d running=%d pid=%u parentMode=%d events=%u\n", w->opened, w->running,
            w->processId, w->parentMode, w->events);
    fflush(w->log);
}

BOOL open(WfpWrapper *w)
{
    w->opened = 1;
    return 1;
}

void close(WfpWrapper *w)
{
    w->opened = 0;
}

BOOL sendStatus(WfpWrapper *w, uint32_t processId, BOOL parentMode)
{
    w->processId = processId;
    w->parentMode = parentMode;
    fprintf(w->log, "status %u %d\n", processId, parentMode);
    fflush(w->log);
    return 1;
}

void setOnHttp(WfpWrapper *w, delHttp callback) { w->onHttp = callback; }
void setOnExtraInfo(WfpWrapper *w, delExtra callback) { w->onExtra = callback; }
void setOnContentType(WfpWrapper *w, delContentType callback) { w->onContentType = callback; }
void setOnAge(WfpWrapper *w, delAgeXml callback) { w->onAge = callback; }
void setOnDnsInfo(WfpWrapper *w, delDnsInfo callback) { w->onDnsInfo = callback; }
void setOnOnlineInfo(WfpWrapper *w, delOnlineInfo callback) { w->onOnline = callback; }
