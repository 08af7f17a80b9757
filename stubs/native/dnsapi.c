/*
 * Stand-in for dnsapi.dll: Windows, with its resolver cache service, is a host missing here.
 * Only the entry point the code calls.
 */
#include <resolv.h>

/* There is no resolver cache of Windows here; the nearest thing is this process's resolver
   state, which is read afresh so that the next lookup asks again. Returns TRUE. */
int DnsFlushResolverCache(void)
{
    res_init();
    return 1;
}
