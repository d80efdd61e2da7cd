/* The print spooler stand-in's file (see stubs/native/winspool), for the stand-ins that read it:
   AIO_SPOOLER_DIR/spooler.txt, default ~/.aio-standin/spooler/spooler.txt. */
static void spooler_path(char *out, size_t n) {
    const char *dir = getenv("AIO_SPOOLER_DIR");
    char def[512];
    if (!dir || !*dir) {
        snprintf(def, sizeof def, "%s/.aio-standin/spooler", getenv("HOME") ? getenv("HOME") : "/tmp");
        dir = def;
    }
    snprintf(out, n, "%s/spooler.txt", dir);
}
