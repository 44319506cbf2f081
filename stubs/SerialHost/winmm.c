/* Stand-in for winmm.dll's PlaySound, found as libwinmm.so: it plays nothing and says which file
   it was asked to play, on standard error or appended to the file named by WINMM_LOG. */
#include <stdio.h>
#include <stdlib.h>

int PlaySound(const char *sound, void *module, int flags)
{
    const char *log = getenv("WINMM_LOG");
    FILE *out = log ? fopen(log, "a") : stderr;
    if (out == NULL)
        return 0;
    fprintf(out, "PlaySound: %s\n", sound ? sound : "(null)");
    if (log)
        fclose(out);
    else
        fflush(out);
    return 1;
}
