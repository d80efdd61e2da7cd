/*
 * Stand-in for kernel32.dll SetUnhandledExceptionFilter (Windows): keeps the process's top-level
 * exception filter (the home center's crash-dump writer) and hands back the one it replaces.
 * Linux has no structured exceptions, so nothing calls the filter here.
 */
#include <stddef.h>

typedef int (*top_level_filter)(void *exception_pointers);

static top_level_filter current_filter = NULL;

top_level_filter SetUnhandledExceptionFilter(top_level_filter filter)
{
    top_level_filter previous = current_filter;
    current_filter = filter;
    return previous;
}
