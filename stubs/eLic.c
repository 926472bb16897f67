/* Stand-in for the eLic native licensing engine, which is the maker's and can't be had.
   It holds no licence and no registration, and refuses every licence request. */
#include <stddef.h>

static const char pending[] = "registration pending";
static const void *an = NULL;

int _DllMainCRTStartup(void *module, unsigned reason, void *reserved)
{
    an = reason == 1 ? pending : NULL;
    return 1;
}

const void *GetRegistrationPending(void) { return an; }
int GetMeteringType(void) { return 0; }
int GetMeter(void) { return 0; }
unsigned GetAccessKey(void) { return 0; }
int TermLicByProductCode(const char *productCode, int flags) { return 0; }
