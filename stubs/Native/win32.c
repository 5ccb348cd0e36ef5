/* Stand-in for the few Windows API entries the program calls (kernel32: LoadLibrary, FreeLibrary,
 * GetPrivateProfileString, GetShortPathName, GetLongPathName; user32: LoadString). A "\" in a path
 * is read as "/". A "library" is a resource file of plain "ID<tab>text" lines (stubs/ResDlls);
 * LoadLibrary loads it whole and its handle is that text. CharSet.Auto strings are UTF-8 here,
 * CharSet.Unicode ones UTF-16. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <errno.h>

static char *unix_path(const char *path)
{
    char *copy = strdup(path);
    for (char *c = copy; *c; c++)
        if (*c == '\\') *c = '/';
    return copy;
}

void *LoadLibrary(const char *filename)
{
    char *path = unix_path(filename);
    FILE *file = fopen(path, "rb");
    free(path);
    if (!file) return NULL;
    fseek(file, 0, SEEK_END);
    long size = ftell(file);
    rewind(file);
    char *text = calloc(size + 1, 1);
    if (fread(text, 1, size, file) != (size_t)size) { free(text); text = NULL; }
    fclose(file);
    return text;
}

int FreeLibrary(void *lib)
{
    free(lib);
    return lib != NULL;
}

/* Copies the text of the line "id<tab>text" into buffer; returns its length, 0 when not found. */
int LoadString(const char *lib, int id, char *buffer, int max)
{
    if (!lib || max <= 0) return 0;
    for (const char *line = lib; *line; ) {
        const char *end = strchr(line, '\n');
        if (!end) end = line + strlen(line);
        char *tab;
        if (strtol(line, &tab, 10) == id && tab != line && *tab == '\t') {
            const char *text = tab + 1;
            int length = (int)(end - text);
            if (length > 0 && text[length - 1] == '\r') length--;
            if (length > max - 1) length = max - 1;
            memcpy(buffer, text, length);
            buffer[length] = 0;
            return length;
        }
        line = *end ? end + 1 : end;
    }
    buffer[0] = 0;
    return 0;
}

/* Short and long names are the same on Linux: both give the path as it is, when it exists. */
static int same_path(const char *path, char *buffer, int max)
{
    char *local = unix_path(path);
    FILE *found = fopen(local, "r");
    free(local);
    if (!found) { errno = ENOENT; return 0; }
    fclose(found);
    int length = (int)strlen(path);
    if (length + 1 > max) return length + 1;
    memcpy(buffer, path, length + 1);
    return length;
}

int GetShortPathName(const char *path, char *buffer, int max) { return same_path(path, buffer, max); }
int GetLongPathName(const char *path, char *buffer, int max) { return same_path(path, buffer, max); }

/* UTF-16 helpers for GetPrivateProfileString (CharSet.Unicode); the ini files are ASCII. */
static char *narrow(const uint16_t *wide)
{
    size_t n = 0;
    while (wide[n]) n++;
    char *text = malloc(n + 1);
    for (size_t i = 0; i <= n; i++) text[i] = (char)wide[i];
    return text;
}

static int widen(const char *text, uint16_t *wide, int max)
{
    int n = (int)strlen(text);
    if (n > max - 1) n = max - 1;
    for (int i = 0; i < n; i++) wide[i] = (unsigned char)text[i];
    wide[n] = 0;
    return n;
}

static char *trim(char *text)
{
    while (*text == ' ' || *text == '\t') text++;
    char *end = text + strlen(text);
    while (end > text && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n')) *--end = 0;
    return text;
}

/* Reads "key=value" in "[section]" of the ini file (names without regard to case). */
int GetPrivateProfileString(const uint16_t *section, const uint16_t *key, const uint16_t *fallback,
                            uint16_t *value, int size, const uint16_t *file_name)
{
    char *wanted_section = narrow(section), *wanted_key = narrow(key), *name = narrow(file_name);
    char *path = unix_path(name);
    FILE *file = fopen(path, "r");
    char line[1024], *found = NULL;
    int in_section = 0;
    while (file && !found && fgets(line, sizeof line, file)) {
        char *text = trim(line);
        if (*text == '[') {
            char *close = strchr(text, ']');
            if (close) *close = 0;
            in_section = strcasecmp(text + 1, wanted_section) == 0;
        } else if (in_section) {
            char *equals = strchr(text, '=');
            if (!equals) continue;
            *equals = 0;
            if (strcasecmp(trim(text), wanted_key) == 0) found = trim(equals + 1);
        }
    }
    int length;
    if (found) length = widen(found, value, size);
    else {
        char *text = fallback ? narrow(fallback) : strdup("");
        length = widen(text, value, size);
        free(text);
    }
    if (file) fclose(file);
    free(wanted_section); free(wanted_key); free(name); free(path);
    return length;
}
