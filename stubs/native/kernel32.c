/*
 * Stand-in for kernel32.dll: Windows is a host missing here. Only the entry point the code calls.
 */
#include <stdint.h>
#include <unistd.h>

/* The id of this process, which the filter passes on as its own. */
uint32_t GetCurrentProcessId(void)
{
    return (uint32_t)getpid();
}
