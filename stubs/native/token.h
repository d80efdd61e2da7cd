/* Token handles of the advapi32 and wtsapi32 stand-ins. Mono's WindowsIdentity(IntPtr) reads a
   token as the user id (its low 32 bits), as Unix has no tokens; so a token's address ends in
   its uid: it sits uid bytes into pages of their own 4 GB slot. The kernel32 stand-in's
   CloseHandle leaves tokens allocated. Include after token_t and TOKEN_KIND. */
#include <sys/mman.h>

static token_t *new_token(uid_t uid, gid_t gid)
{
    static uintptr_t slot = 0x100000000000;
    token_t *t = NULL;
    for (int tries = 0; !t && tries < 4096; tries++, slot += 0x100000000) {
        void *want = (void *)(slot + (uid & ~0xfffu));
        void *page = mmap(want, 0x2000, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (page == want) t = (token_t *)(slot + uid);
        else if (page != MAP_FAILED) munmap(page, 0x2000);
    }
    if (!t) t = calloc(1, sizeof *t); /* no such address here: the uid is not in the address */
    t->kind = TOKEN_KIND; t->fd = -1; t->uid = uid; t->gid = gid;
    return t;
}
