/* Stand-in for kernel32.dll QueryPerformanceCounter / QueryPerformanceFrequency (Windows only),
   as Inkjet.Utilities HiPerfTimer calls them: the monotonic clock in nanoseconds. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0) return 0;
    *count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}
