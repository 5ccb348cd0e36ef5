/* Stand-in for the CAD host's native licensing library jutil3.dll: only the call the helper makes.
 * SELicensorGetPreferencesFolder writes the current user's preferences folder for the host
 * ($HOME/.config/SELicensor, UTF-16) and the length it needs with its terminator; a buffer that
 * is too small gets nothing and the call returns 1 (0 on success). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int SELicensorGetPreferencesFolder(uint16_t *folder, int64_t max_size, int64_t *required)
{
    const char *home = getenv("HOME");
    char path[1024];
    snprintf(path, sizeof path, "%s/.config/SELicensor", home ? home : "");
    int64_t length = (int64_t)strlen(path);
    *required = length + 1;
    if (max_size < length + 1) return 1;
    for (int64_t i = 0; i <= length; i++) folder[i] = (unsigned char)path[i];
    return 0;
}
