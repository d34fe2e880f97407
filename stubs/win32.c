/*
 * Stand-in for the Windows API that TalroVan imports (Kernel32.dll, Wtsapi32.dll, advapi32.dll, userenv.dll),
 * for systems without it: the console session is this process's session, a user token stands for this
 * process's user (or for the one that CONSOLE_USER names, where set: a name that no user has means no one is
 * logged on), processes start with posix_spawnp, and the profile functions read and write INI files.
 * The tests' build compiles it once under each file name that the code imports.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <pwd.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

typedef int BOOL;
typedef uint16_t WCHAR;

extern char **environ;

typedef struct
{
    void *hProcess;
    void *hThread;
    uint32_t dwProcessId;
    uint32_t dwThreadId;
} PROCESS_INFORMATION;

/* What a handle stands for: a user's token, or a started process and how it ended. */
typedef struct
{
    uid_t uid;
    pid_t pid;
    int status;
} HANDLE_DATA;

uint32_t WTSGetActiveConsoleSessionId(void)
{
    return (uint32_t)getsid(0);
}

BOOL WTSQueryUserToken(uint32_t sessionId, void **token)
{
    const char *name = getenv("CONSOLE_USER");
    struct passwd *user = name ? getpwnam(name) : NULL;
    if (name && !user)
    {
        errno = 1008; /* ERROR_NO_TOKEN */
        return 0;
    }
    HANDLE_DATA *h = calloc(1, sizeof *h);
    h->uid = user ? user->pw_uid : getuid();
    *token = h;
    return 1;
}

BOOL DuplicateTokenEx(void *token, uint32_t access, void *attributes, int32_t level, int32_t type, void **newToken)
{
    HANDLE_DATA *h = malloc(sizeof *h);
    *h = *(HANDLE_DATA *)token;
    *newToken = h;
    return 1;
}

BOOL CreateEnvironmentBlock(void **environment, void *token, BOOL inherit)
{
    *environment = environ;
    return 1;
}

/* The block is this process's own environment, which stays. */
BOOL DestroyEnvironmentBlock(void *environment)
{
    return 1;
}

BOOL CloseHandle(void *handle)
{
    free(handle);
    return 1;
}

/* Starts the command line's first word, found on PATH, with the rest split on spaces as its arguments. */
BOOL CreateProcessAsUser(void *token, const char *application, const char *commandLine, void *processAttributes,
                         void *threadAttributes, BOOL inheritHandles, uint32_t creationFlags, void *environment,
                         const char *currentDirectory, void *startupInfo, PROCESS_INFORMATION *processInfo)
{
    char *line = strdup(commandLine);
    char **argv = calloc(strlen(line) / 2 + 2, sizeof *argv);
    int argc = 0;
    for (char *word = strtok(line, " "); word; word = strtok(NULL, " "))
    {
        argv[argc++] = word;
    }
    pid_t pid;
    int error = argc ? posix_spawnp(&pid, argv[0], NULL, NULL, argv, environment ? environment : environ) : ENOENT;
    free(argv);
    free(line);
    if (error)
    {
        errno = error;
        return 0;
    }
    HANDLE_DATA *h = calloc(1, sizeof *h);
    h->pid = pid;
    processInfo->hProcess = h;
    processInfo->hThread = NULL;
    processInfo->dwProcessId = (uint32_t)pid;
    processInfo->dwThreadId = 0;
    return 1;
}

int WaitForSingleObject(void *handle, uint32_t milliseconds)
{
    HANDLE_DATA *h = handle;
    while (waitpid(h->pid, &h->status, 0) < 0 && errno == EINTR)
    {
    }
    return 0;
}

BOOL GetExitCodeProcess(void *handle, int32_t *exitCode)
{
    *exitCode = WEXITSTATUS(((HANDLE_DATA *)handle)->status);
    return 1;
}

/* UTF-16 as .NET passes it, to UTF-8; NULL gives "". */
static char *utf8(const WCHAR *s)
{
    size_t n = 0;
    while (s && s[n])
    {
        n++;
    }
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        }
        if (c < 0x80)
        {
            *p++ = (char)c;
        }
        else if (c < 0x800)
        {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            *p++ = (char)(0xF0 | c >> 18);
            *p++ = (char)(0x80 | (c >> 12 & 0x3F));
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

/* UTF-8 to UTF-16 in out: at most size - 1 units and a terminator; returns the units copied. */
static int utf16(const char *s, WCHAR *out, int size)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && size > 0)
    {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
        {
            c &= 0x3F >> more;
        }
        for (; more && (*p & 0xC0) == 0x80; more--)
        {
            c = c << 6 | (*p++ & 0x3F);
        }
        if (n + (c >= 0x10000) + 1 >= size)
        {
            break;
        }
        if (c >= 0x10000)
        {
            out[n++] = (WCHAR)(0xD800 + ((c - 0x10000) >> 10));
            c = 0xDC00 + (c & 0x3FF);
        }
        out[n++] = (WCHAR)c;
    }
    if (size > 0)
    {
        out[n] = 0;
    }
    return n;
}

/* The whole file as a string, or NULL when it can't be read. */
static char *slurp(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
    {
        return NULL;
    }
    char *text = NULL;
    size_t length = 0;
    FILE *buffer = open_memstream(&text, &length);
    char chunk[4096];
    size_t n;
    while ((n = fread(chunk, 1, sizeof chunk, f)) > 0)
    {
        fwrite(chunk, 1, n, buffer);
    }
    fclose(buffer);
    fclose(f);
    return text;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
    {
        (*start)++;
    }
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
    {
        (*end)--;
    }
}

static int same(const char *start, const char *end, const char *name)
{
    return (size_t)(end - start) == strlen(name) && strncasecmp(start, name, end - start) == 0;
}

/* Bounds [*start, *end) of the line at line, trimmed; returns where the next line begins. */
static const char *read_line(const char *line, const char **start, const char **end)
{
    const char *next = strchr(line, '\n');
    next = next ? next + 1 : line + strlen(line);
    *start = line;
    *end = next;
    trim(start, end);
    return next;
}

/* Whether [start, end) is a [section] line; its name, trimmed, in [*name, *nameEnd). */
static int section_line(const char *start, const char *end, const char **name, const char **nameEnd)
{
    if (start == end || *start != '[')
    {
        return 0;
    }
    const char *close = memchr(start, ']', end - start);
    *name = start + 1;
    *nameEnd = close ? close : end;
    trim(name, nameEnd);
    return 1;
}

/*
 * Finds key in [section]: returns its line, with the value's bounds in [*value, *valueEnd), and where that line
 * ends in *after. Else returns NULL, with *after where the section's last line ends, or NULL with no such section.
 */
static const char *find_key(const char *text, const char *section, const char *key,
                            const char **value, const char **valueEnd, const char **after)
{
    int inSection = 0;
    *after = NULL;
    for (const char *line = text, *next; *line; line = next)
    {
        const char *start, *end, *name, *nameEnd;
        next = read_line(line, &start, &end);
        if (section_line(start, end, &name, &nameEnd))
        {
            inSection = same(name, nameEnd, section);
            if (inSection)
            {
                *after = next;
            }
            continue;
        }
        if (!inSection || start == end)
        {
            continue;
        }
        *after = next;
        const char *equals = memchr(start, '=', end - start);
        if (!equals)
        {
            continue;
        }
        const char *keyEnd = equals;
        trim(&start, &keyEnd);
        if (same(start, keyEnd, key))
        {
            *value = equals + 1;
            *valueEnd = end;
            trim(value, valueEnd);
            return line;
        }
    }
    return NULL;
}

int GetPrivateProfileString(const WCHAR *sectionName, const WCHAR *keyName, const WCHAR *defaultString,
                            WCHAR *returnString, int size, const WCHAR *filePath)
{
    char *path = utf8(filePath), *section = utf8(sectionName), *key = utf8(keyName);
    char *text = slurp(path), *result = NULL;
    const char *value, *valueEnd, *after;
    if (text && find_key(text, section, key, &value, &valueEnd, &after))
    {
        result = strndup(value, valueEnd - value);
    }
    else
    {
        result = utf8(defaultString);
    }
    int copied = utf16(result, returnString, size);
    free(result);
    free(text);
    free(key);
    free(section);
    free(path);
    return copied;
}

/* Sets key=value: replaces the key's line, else adds it to its section, else adds the section at the end. */
BOOL WritePrivateProfileString(const WCHAR *sectionName, const WCHAR *keyName, const WCHAR *keyValue,
                               const WCHAR *filePath)
{
    char *path = utf8(filePath), *section = utf8(sectionName), *key = utf8(keyName), *value = utf8(keyValue);
    char *text = slurp(path);
    if (!text)
    {
        text = strdup("");
    }
    const char *found, *foundEnd, *after;
    const char *line = find_key(text, section, key, &found, &foundEnd, &after);
    int newSection = !line && !after;
    const char *before = line ? line : newSection ? text + strlen(text) : after;
    after = newSection ? before : after;
    FILE *f = fopen(path, "wb");
    BOOL written = 0;
    if (f)
    {
        fwrite(text, 1, before - text, f);
        if (before > text && before[-1] != '\n')
        {
            fputc('\n', f);
        }
        if (newSection)
        {
            fprintf(f, "[%s]\n", section);
        }
        fprintf(f, "%s=%s\n", key, value);
        fputs(after, f);
        written = fclose(f) == 0;
    }
    free(text);
    free(value);
    free(key);
    free(section);
    free(path);
    return written;
}

/* Each section's name and a NUL, then one more NUL; returns the bytes before that last NUL. */
int GetPrivateProfileSectionNames(char *buffer, int size, const char *filePath)
{
    char *text = slurp(filePath);
    int n = 0;
    for (const char *line = text ? text : "", *next; *line; line = next)
    {
        const char *start, *end, *name, *nameEnd;
        next = read_line(line, &start, &end);
        if (section_line(start, end, &name, &nameEnd) && n + (nameEnd - name) + 2 <= size)
        {
            memcpy(buffer + n, name, nameEnd - name);
            n += (int)(nameEnd - name);
            buffer[n++] = 0;
        }
    }
    if (size > 0)
    {
        buffer[n] = 0;
    }
    free(text);
    return n;
}
