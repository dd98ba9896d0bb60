/*
 * Stand-in for kernel32.dll's GetModuleFileName (Windows), which Helpers.GetApplicationPath calls.
 * For a null module it writes the running executable's path, read from /proc/self/exe, into the buffer
 * and returns its length; it returns 0 on failure. DORVODOR.CoreLib.dll.config maps kernel32.dll to it on Mono.
 */
#include <stddef.h>
#include <stdint.h>
#include <unistd.h>

uint32_t GetModuleFileName(void *hModule, char *buffer, uint32_t size)
{
    ssize_t length;

    if (hModule != NULL || buffer == NULL || size == 0)
        return 0;
    length = readlink("/proc/self/exe", buffer, size - 1);
    if (length < 0)
        return 0;
    buffer[length] = '\0';
    return (uint32_t)length;
}
