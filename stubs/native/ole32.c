/* Stand-in for the ole32.dll call that NAudio makes after reading a Media Foundation attribute,
   which Mono lacks: PropVariantClear. The values the Media Foundation stand-in hands out are
   plain numbers, so clearing one empties it. */
#include <stdint.h>
#include <string.h>

int32_t PropVariantClear(void *variant)
{
	memset(variant, 0, 16);
	return 0;
}
