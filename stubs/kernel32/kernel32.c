/* Stand-in for GetShortPathName of the Windows kernel32.dll, which this machine lacks. Linux has
   no 8.3 short names, so an existing path's short form is the path itself: it is copied as given.
   As on Windows, a missing path returns 0, and a buffer too small returns the size needed
   (terminator included). Built as libkernel32.so by stubs/cmd/cmd.csproj; the program's .config
   maps kernel32.dll to it. Strings are UTF-8, as Mono marshals CharSet.Auto off Windows. */
#include <string.h>
#include <unistd.h>

int GetShortPathName(const char *longPath, char *shortPath, int shortPathLength)
{
    int length;

    if (longPath == NULL || access(longPath, F_OK) != 0)
        return 0;
    length = (int)strlen(longPath);
    if (shortPath == NULL || length + 1 > shortPathLength)
        return length + 1;
    memcpy(shortPath, longPath, length + 1);
    return length;
}
