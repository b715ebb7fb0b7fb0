/*
 * Stand-in for SelnoviaHandler.dll, the PLC device handler library that ADCClassLibrary (ADC_*
 * entry points) and AltaDor (Handler* / SelnoviaHandler* entry points) call. It simulates one
 * PLC per process, shared by both APIs: a symbol table and a 64 KiB byte memory (%MB/%MW/%MD) loaded
 * on first use from a text file (the path in SELNOVIA_PLC, else SelnoviaPlc.txt beside this library),
 * and a polling thread that calls the connect, read and disconnect callbacks. It opens no socket; a
 * PLC address is only stored. Only the entry points that the project calls are written.
 * File lines: "<symbol> <TYPE> <initial value>" or "<%MBn|%MWn|%MDn> <value>"; '#' starts a comment.
 * Built with gcc -shared -fPIC -O2 -pthread (SelnoviaHandler.targets).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

enum { ADC_PARAMETER_INVALID = 1002, ADC_THREAD_RUNNING, ADC_THREAD_STOP, ADC_MEMALLOC_FAILED,
       ADC_OBJECT_DUPLICATED, ADC_OBJECT_NOT_EXIST, ADC_CREATE_THREAD_FAILED = 1009,
       ADC_PLC_SYMBOL_NOT_MATCH = 2008, ADC_PLC_SYMBOL_SIZE_NOT_MATCH };
enum { PLC_OK = 0, PLC_NOT_CONNECTED = 1, PLC_NO_CYCLIC_LIST_DEFINED = 3, INVALID_PARAMETER = 9,
       INVALID_SYMBOL = 25 };
enum { STATE_TERMINATE = -1, STATE_PLC_NOT_CONNECTED = 0, STATE_RUNNING = 4 };
#define MEMSIZE 65536
#define NAMELEN 80

/* C# PlcLibrary.PlcSymbolDescStruct and PlcVarValueStruct, sequential, default alignment. */
typedef struct { char pszName[NAMELEN]; uint32_t ulTypeId; char pszType[NAMELEN]; uint16_t usRefId;
                 uint32_t ulOffset, ulSize; char szAccess[2]; uint8_t bySwapSize; } PlcSymbolDescStruct;
typedef struct { uint32_t ulTimeStamp; uint8_t bQuality; uint8_t byData[256]; } PlcVarValueStruct;
_Static_assert(sizeof(PlcSymbolDescStruct) == 180 && sizeof(PlcVarValueStruct) == 264, "C# layout");

typedef void (*conn_cb)(int32_t result, const char *name, void *param);
typedef void (*read_cb)(int32_t result, const char *sector, int32_t total, void *param);
typedef void (*write_cb)(int32_t result, void *param);

static const struct { const char *name; uint32_t id, size; } types[] = {
    {"BOOL", 0, 1}, {"SINT", 1, 1}, {"USINT", 2, 1}, {"BYTE", 3, 1}, {"INT", 4, 2}, {"UINT", 5, 2},
    {"WORD", 6, 2}, {"DINT", 7, 4}, {"UDINT", 8, 4}, {"DWORD", 9, 4}, {"REAL", 10, 4}, {"LREAL", 11, 8},
    {"STRING", 13, 81}, {"LINT", 20, 8}, {"ULINT", 21, 8}, {"LWORD", 24, 8}};
#define NTYPES (int)(sizeof types / sizeof types[0])

typedef struct { char name[NAMELEN]; int type; unsigned char val[81]; } symbol_t;
typedef struct sector { char name[NAMELEN], addr[NAMELEN]; int ismem, count, nsym, *sym;
                        read_cb cb; struct sector *next; } sector_t;
typedef struct conn { char name[NAMELEN], ip[NAMELEN], user[NAMELEN]; int scan, connected;
                      long long due; conn_cb on_conn, on_disc; void *param; sector_t *sectors;
                      struct conn *next; } conn_t;
typedef struct { char addr[NAMELEN]; int state; } handler_t;
typedef struct { uint32_t n; int sym[]; } cyclist_t;

static pthread_once_t once = PTHREAD_ONCE_INIT;
static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static symbol_t *syms;
static int nsyms;
static unsigned char mem[MEMSIZE];
static conn_t *conns;
static handler_t *handlers;
static uint32_t nhandlers;
static pthread_t poller;
static int polling;
static volatile int stop;

#define SIZE(i) types[syms[i].type].size

static int find_symbol(const char *name)
{
    for (int i = 0; i < nsyms; i++)
        if (strcmp(syms[i].name, name) == 0) return i;
    return -1;
}

/* "%MBn", "%MWn" or "%MDn": byte offset and width of one device; 0 when not such an address. */
static int parse_addr(const char *s, int *off, int *width)
{
    char *end;
    if (strncmp(s, "%M", 2) != 0) return 0;
    *width = s[2] == 'B' ? 1 : s[2] == 'W' ? 2 : s[2] == 'D' ? 4 : 0;
    if (!*width || s[3] < '0' || s[3] > '9') return 0;
    long n = strtol(s + 3, &end, 10);
    if (*end || n >= MEMSIZE) return 0;
    *off = (int)n * *width;
    return 1;
}

/* Text to little-endian bytes: a number for the numeric types, the text itself for STRING. */
static void parse_value(const char *text, int type, unsigned char *out)
{
    while (*text == ' ' || *text == '\t') text++;
    if (types[type].id == 13) {
        size_t n = strcspn(text, "\r\n");
        memcpy(out, text, n < 80 ? n : 80);
    } else if (types[type].id == 10) {
        float f = strtof(text, NULL);
        memcpy(out, &f, 4);
    } else if (types[type].id == 11) {
        double d = strtod(text, NULL);
        memcpy(out, &d, 8);
    } else {
        unsigned long long v = *text == '-' ? (unsigned long long)strtoll(text, NULL, 0) : strtoull(text, NULL, 0);
        memcpy(out, &v, types[type].size);
    }
}

static void plc_load(void)
{
    char path[4096] = "SelnoviaPlc.txt", line[512], name[NAMELEN], type[16];
    const char *env = getenv("SELNOVIA_PLC");
    Dl_info info;
    if (env && *env) snprintf(path, sizeof path, "%s", env);
    else if (dladdr((void *)plc_load, &info) && info.dli_fname) {
        snprintf(path, sizeof path - 20, "%s", info.dli_fname);
        char *slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, "SelnoviaPlc.txt");
    }
    FILE *f = fopen(path, "r");
    if (!f) { fprintf(stderr, "SelnoviaHandler: cannot open PLC file %s\n", path); return; }
    for (int no = 1; fgets(line, sizeof line, f); no++) {
        int n = 0, m = 0, t, off, width;
        char *hash = strchr(line, '#');
        if (hash) *hash = 0;
        if (sscanf(line, " %79s%n", name, &n) != 1) continue;
        if (parse_addr(name, &off, &width)) {
            unsigned long long v = strtoull(line + n, NULL, 0);
            if (off + width <= MEMSIZE) { memcpy(mem + off, &v, width); continue; }
        } else if (sscanf(line + n, " %15s%n", type, &m) == 1 && find_symbol(name) < 0) {
            for (t = 0; t < NTYPES && strcmp(types[t].name, type) != 0; t++) ;
            if (t < NTYPES) {
                syms = realloc(syms, (nsyms + 1) * sizeof *syms);
                memset(&syms[nsyms], 0, sizeof *syms);
                strcpy(syms[nsyms].name, name);
                syms[nsyms].type = t;
                parse_value(line + n + m, t, syms[nsyms++].val);
                continue;
            }
        }
        fprintf(stderr, "SelnoviaHandler: %s line %d ignored\n", path, no);
    }
    fclose(f);
}

#define USE() pthread_once(&once, plc_load)

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static conn_t *find_conn(const char *name)
{
    conn_t *c = conns;
    while (c && strcmp(c->name, name) != 0) c = c->next;
    return c;
}

static sector_t *find_sector(conn_t *c, const char *name)
{
    sector_t *s = c ? c->sectors : NULL;
    while (s && strcmp(s->name, name) != 0) s = s->next;
    return s;
}

static int sector_total(sector_t *s)
{
    int total = 0;
    if (s->ismem) return s->count;
    for (int i = 0; i < s->nsym; i++) total += SIZE(s->sym[i]);
    return total;
}

/* Connects each connection once, then calls every sector's read callback each scan interval. */
static void *poll_main(void *arg)
{
    while (!stop) {
        pthread_mutex_lock(&lock);
        long long t = now_ms();
        for (conn_t *c = conns; c && !stop; c = c->next) {
            if (!c->connected) {
                c->connected = 1;
                c->due = t;
                if (c->on_conn) c->on_conn(0, c->name, c->param);
            }
            if (t < c->due) continue;
            c->due = t + c->scan;
            for (sector_t *s = c->sectors; s; s = s->next)
                if (s->cb) s->cb(0, s->name, sector_total(s), c->param);
        }
        pthread_mutex_unlock(&lock);
        usleep(5000);
    }
    return arg;
}

static void free_conns(void)
{
    pthread_mutex_lock(&lock);
    while (conns) {
        conn_t *c = conns;
        conns = c->next;
        while (c->sectors) {
            sector_t *s = c->sectors;
            c->sectors = s->next;
            free(s->sym);
            free(s);
        }
        free(c);
    }
    pthread_mutex_unlock(&lock);
}

/* Memory read or write of count devices from addr; *len is the buffer size, set to bytes read. */
static int mem_access(const char *addr, int count, unsigned char *buf, int *len, int write)
{
    int off, width;
    if (!parse_addr(addr, &off, &width) || count <= 0 || off + (long long)width * count > MEMSIZE
        || *len < width * count)
        return ADC_PARAMETER_INVALID;
    pthread_mutex_lock(&lock);
    if (write) memcpy(mem + off, buf, width * count);
    else memcpy(buf, mem + off, *len = width * count);
    pthread_mutex_unlock(&lock);
    return 0;
}

/* ---- ADC_* (ADCClassLibrary/src/AdcApi.cs) ---- */

int ADC_Initialize(void) { USE(); return 0; }

int ADC_GetVersion(void) { return 0x01000000; }

int ADC_SetADCPriority(int prio)
{
    if (prio != -15 && prio != 15 && (prio < -2 || prio > 2)) return ADC_PARAMETER_INVALID;
    return 0;
}

int ADC_StartDataPolling(void)
{
    USE();
    pthread_mutex_lock(&lock);
    int result = ADC_THREAD_RUNNING;
    if (!polling) {
        stop = 0;
        polling = pthread_create(&poller, NULL, poll_main, NULL) == 0;
        result = polling ? 0 : ADC_CREATE_THREAD_FAILED;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

static int stop_polling(int notify)
{
    /* polling stays set until the join, so a concurrent start neither resets stop nor replaces poller. */
    pthread_mutex_lock(&lock);
    int was = polling && !stop;
    stop = 1;
    pthread_mutex_unlock(&lock);
    if (!was) return ADC_THREAD_STOP;
    pthread_join(poller, NULL);
    pthread_mutex_lock(&lock);
    polling = 0;
    for (conn_t *c = conns; c; c = c->next)
        if (c->connected) {
            c->connected = 0;
            if (notify && c->on_disc) c->on_disc(0, c->name, c->param);
        }
    pthread_mutex_unlock(&lock);
    return 0;
}

int ADC_StopDataPolling(void) { return stop_polling(1); }

int ADC_ReleaseADCResource(void)
{
    if (polling) return ADC_THREAD_RUNNING;
    free_conns();
    return 0;
}

int ADC_Terminate(void)
{
    stop_polling(0);
    free_conns();
    return 0;
}

int ADC_NewDataConnect(const char *name, const char *ip, const char *user, const char *password,
                       int scan, int connectTimeout, int transactTimeout, conn_cb on_conn,
                       conn_cb on_disc, void *param)
{
    USE();
    pthread_mutex_lock(&lock);
    int result = ADC_OBJECT_DUPLICATED;
    if (!find_conn(name)) {
        conn_t *c = calloc(1, sizeof *c), **tail = &conns;
        snprintf(c->name, NAMELEN, "%s", name);
        snprintf(c->ip, NAMELEN, "%s", ip);
        snprintf(c->user, NAMELEN, "%s", user);
        c->scan = scan;
        c->on_conn = on_conn;
        c->on_disc = on_disc;
        c->param = param;
        while (*tail) tail = &(*tail)->next;
        *tail = c;
        result = 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

static int new_sector(const char *conn, const char *name, int ismem, const char *addr, int count, read_cb cb)
{
    int off = 0, width = 0;
    if (ismem && (!parse_addr(addr, &off, &width) || count <= 0 || off + (long long)width * count > MEMSIZE))
        return ADC_PARAMETER_INVALID;
    USE();
    pthread_mutex_lock(&lock);
    conn_t *c = find_conn(conn);
    int result = !c ? ADC_OBJECT_NOT_EXIST : find_sector(c, name) ? ADC_OBJECT_DUPLICATED : 0;
    if (result == 0) {
        sector_t *s = calloc(1, sizeof *s), **tail = &c->sectors;
        snprintf(s->name, NAMELEN, "%s", name);
        snprintf(s->addr, NAMELEN, "%s", ismem ? addr : "");
        s->ismem = ismem;
        s->count = count;
        s->cb = cb;
        while (*tail) tail = &(*tail)->next;
        *tail = s;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int ADC_NewSymdataSector(const char *conn, const char *name, read_cb cb)
{
    return new_sector(conn, name, 0, NULL, 0, cb);
}

int ADC_NewMemdataSector(const char *conn, const char *name, const char *addr, int count, read_cb cb)
{
    return new_sector(conn, name, 1, addr, count, cb);
}

int ADC_AddSymbolToSector(const char *conn, const char *sector, const char *symbol)
{
    USE();
    pthread_mutex_lock(&lock);
    sector_t *s = find_sector(find_conn(conn), sector);
    int i = find_symbol(symbol), result = !s || s->ismem ? ADC_OBJECT_NOT_EXIST
                                         : i < 0 ? ADC_PLC_SYMBOL_NOT_MATCH : 0;
    for (int k = 0; result == 0 && k < s->nsym; k++)
        if (s->sym[k] == i) result = ADC_OBJECT_DUPLICATED;
    if (result == 0) {
        s->sym = realloc(s->sym, (s->nsym + 1) * sizeof *s->sym);
        s->sym[s->nsym++] = i;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int ADC_ShowConnection(void)
{
    USE();
    pthread_mutex_lock(&lock);
    for (conn_t *c = conns; c; c = c->next) {
        printf("Connection %s: %s user %s, scan %d ms\n", c->name, c->ip, c->user, c->scan);
        for (sector_t *s = c->sectors; s; s = s->next) {
            if (s->ismem) printf("  Memory sector %s: %s, %d devices\n", s->name, s->addr, s->count);
            else printf("  Symbol sector %s: %d symbols, %d bytes\n", s->name, s->nsym, sector_total(s));
            for (int i = 0; i < s->nsym; i++)
                printf("    %s %s\n", syms[s->sym[i]].name, types[syms[s->sym[i]].type].name);
        }
    }
    fflush(stdout);
    pthread_mutex_unlock(&lock);
    return 0;
}

int ADC_ReadSymbolValue(const char *conn, const char *symbol, unsigned char *value, int *len)
{
    USE();
    pthread_mutex_lock(&lock);
    int i = find_symbol(symbol), result = !find_conn(conn) ? ADC_OBJECT_NOT_EXIST
        : i < 0 ? ADC_PLC_SYMBOL_NOT_MATCH : *len < (int)SIZE(i) ? ADC_PLC_SYMBOL_SIZE_NOT_MATCH : 0;
    if (result == 0) memcpy(value, syms[i].val, *len = SIZE(i));
    pthread_mutex_unlock(&lock);
    return result;
}

int ADC_WriteSymbolValue(const char *conn, const char *symbol, const unsigned char *value, write_cb cb)
{
    USE();
    pthread_mutex_lock(&lock);
    conn_t *c = find_conn(conn);
    void *param = c ? c->param : NULL;
    int i = find_symbol(symbol), result = !c ? ADC_OBJECT_NOT_EXIST : i < 0 ? ADC_PLC_SYMBOL_NOT_MATCH : 0;
    if (result == 0) memcpy(syms[i].val, value, SIZE(i));
    pthread_mutex_unlock(&lock);
    if (cb) cb(result, param);
    return result;
}

int ADC_ReadMultipleMemoryValue(const char *conn, const char *addr, int count, unsigned char *value, int *len)
{
    USE();
    pthread_mutex_lock(&lock);
    int result = !find_conn(conn) ? ADC_OBJECT_NOT_EXIST : mem_access(addr, count, value, len, 0);
    pthread_mutex_unlock(&lock);
    return result;
}

int ADC_WriteMultipleMemoryValue(const char *conn, const char *addr, int count, unsigned char *value,
                                 int *len, write_cb cb)
{
    USE();
    pthread_mutex_lock(&lock);
    conn_t *c = find_conn(conn);
    void *param = c ? c->param : NULL;
    int result = !c ? ADC_OBJECT_NOT_EXIST : mem_access(addr, count, value, len, 1);
    pthread_mutex_unlock(&lock);
    if (cb) cb(result, param);
    return result;
}

int ADC_ReadMultipleMemoryValue_Local(const char *addr, int count, unsigned char *value, int *len)
{
    USE();
    return mem_access(addr, count, value, len, 0);
}

int ADC_WriteMultipleMemoryValue_Local(const char *addr, int count, unsigned char *value, int *len)
{
    USE();
    return mem_access(addr, count, value, len, 1);
}

/* ---- Handler* / SelnoviaHandler* (AltaDor/src/PlcLibrary.cs) ---- */

static uint32_t handler_new(const char *addr)
{
    USE();
    pthread_mutex_lock(&lock);
    handlers = realloc(handlers, (nhandlers + 1) * sizeof *handlers);
    snprintf(handlers[nhandlers].addr, NAMELEN, "%s", addr);
    handlers[nhandlers].state = STATE_PLC_NOT_CONNECTED;
    uint32_t h = ++nhandlers;
    pthread_mutex_unlock(&lock);
    return h;
}

static int handler_state(uint32_t h)
{
    return h >= 1 && h <= nhandlers ? handlers[h - 1].state : STATE_TERMINATE;
}

uint32_t HandlerInit(const char *address) { return handler_new(address); }
uint32_t HandlerInit_User(const char *address, const char *user, const char *password) { return handler_new(address); }
uint32_t HandlerInitByIP(const char *ip) { return handler_new(ip); }
uint32_t HandlerInitByIP_User(const char *ip, const char *user, const char *password) { return handler_new(ip); }

static uint32_t handler_set(uint32_t h, int state)
{
    pthread_mutex_lock(&lock);
    int known = handler_state(h) != STATE_TERMINATE;
    if (known) handlers[h - 1].state = state;
    pthread_mutex_unlock(&lock);
    return known ? PLC_OK : INVALID_PARAMETER;
}

uint32_t HandlerConnect(uint32_t h, uint32_t timeout) { return handler_set(h, STATE_RUNNING); }
uint32_t HandlerDisconnect(uint32_t h) { return handler_set(h, STATE_PLC_NOT_CONNECTED); }

int HandlerGetState(uint32_t h)
{
    pthread_mutex_lock(&lock);
    int state = handler_state(h);
    pthread_mutex_unlock(&lock);
    return state;
}

uint32_t SelnoviaHandlerGetAllItems(uint32_t h, uint32_t alloc, PlcSymbolDescStruct *list, uint32_t *count)
{
    if (HandlerGetState(h) != STATE_RUNNING) return PLC_NOT_CONNECTED;
    pthread_mutex_lock(&lock);
    for (*count = 0; *count < alloc && *count < (uint32_t)nsyms; (*count)++) {
        PlcSymbolDescStruct *d = &list[*count];
        memset(d, 0, sizeof *d);
        strcpy(d->pszName, syms[*count].name);
        d->ulTypeId = types[syms[*count].type].id;
        strcpy(d->pszType, types[syms[*count].type].name);
        d->ulSize = SIZE(*count);
    }
    pthread_mutex_unlock(&lock);
    return PLC_OK;
}

void *SelnoviaPLCHandlerCycDefineVarList(uint32_t h, const char **symbols, uint32_t n, uint32_t rate,
                                         uint32_t updateEvent, uint32_t changeEvent)
{
    if (HandlerGetState(h) != STATE_RUNNING) return NULL;
    cyclist_t *list = malloc(sizeof *list + n * sizeof(int));
    list->n = n;
    pthread_mutex_lock(&lock);
    for (uint32_t i = 0; i < n; i++) list->sym[i] = find_symbol(symbols[i]);
    pthread_mutex_unlock(&lock);
    return list;
}

uint32_t SelnoviaPLCHandlerCycReadVars(uint32_t h, cyclist_t *list, const uint32_t *sizes,
                                       PlcVarValueStruct *values, uint32_t *count)
{
    if (HandlerGetState(h) != STATE_RUNNING) return PLC_NOT_CONNECTED;
    if (!list) return PLC_NO_CYCLIC_LIST_DEFINED;
    uint32_t result = PLC_OK, n = list->n < *count ? list->n : *count;
    pthread_mutex_lock(&lock);
    for (uint32_t i = 0; i < n; i++) {
        memset(&values[i], 0, sizeof values[i]);
        values[i].ulTimeStamp = (uint32_t)time(NULL);
        if (list->sym[i] < 0) { result = INVALID_SYMBOL; continue; }
        values[i].bQuality = 1;
        memcpy(values[i].byData, syms[list->sym[i]].val, SIZE(list->sym[i]));
    }
    pthread_mutex_unlock(&lock);
    *count = n;
    return result;
}

uint32_t SelnoviaPLCHandlerCycDeleteVarList(uint32_t h, cyclist_t *list)
{
    free(list);
    return PLC_OK;
}

uint32_t SelnoviaHandlerSyncWriteVarsToPlc(uint32_t h, const char **symbols, uint32_t n,
                                           const uint32_t *words, const uint32_t *sizes)
{
    if (HandlerGetState(h) != STATE_RUNNING) return PLC_NOT_CONNECTED;
    uint32_t result = PLC_OK;
    pthread_mutex_lock(&lock);
    for (uint32_t k = 0; k < n && result == PLC_OK; k++) {
        int i = find_symbol(symbols[k]);
        if (i < 0) result = INVALID_SYMBOL;
        else {
            memcpy(syms[i].val, words, SIZE(i));
            words += (SIZE(i) + 3) / 4;
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

uint32_t SelnoviaHandlerSyncWriteVarToPlc2(uint32_t h, const char *symbol, const char *text, uint32_t size)
{
    if (HandlerGetState(h) != STATE_RUNNING) return PLC_NOT_CONNECTED;
    pthread_mutex_lock(&lock);
    int i = find_symbol(symbol);
    if (i >= 0) {
        memset(syms[i].val, 0, SIZE(i));
        strncpy((char *)syms[i].val, text, SIZE(i) - 1);
    }
    pthread_mutex_unlock(&lock);
    return i < 0 ? INVALID_SYMBOL : PLC_OK;
}
