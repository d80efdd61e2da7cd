/* Stand-in for romtool.dll, the firmware-file tool the firmware updater loads to read the RBN
   version of a downloaded firmware file (GetRomVersion). The stand-in firmware files begin with
   their version as "major.minor" on the first line (stubs/UpdateServer/feed/mfp.rbn); the version
   is returned as the tool packs it: major in the top byte, minor below. 0 on success. */
#include <stdio.h>

int GetRomVersion(const char *path, int *version)
{
    unsigned major = 0, minor = 0;
    FILE *f = fopen(path, "rb");
    if (!f) return 2; /* file not found */
    if (fscanf(f, "%u.%u", &major, &minor) != 2) { fclose(f); return 13; /* invalid data */ }
    fclose(f);
    *version = (int)((major << 24) | (minor & 0xFFFFFF));
    return 0;
}
