/* Stand-in for the kernel32.dll call that the licence providers make and Mono lacks:
   GetVolumeInformation, which gives the serial number of the volume. Here it is taken from the
   machine's id (/etc/machine-id), so it is the same on every call. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

int64_t GetVolumeInformation(const char *root, char *name, uint32_t name_size, uint32_t *serial,
	uint32_t *max_component, uint32_t *flags, char *fs_name, uint32_t fs_name_size)
{
	char id[9] = "";
	FILE *f = fopen("/etc/machine-id", "r");
	if (!f)
		return 0;
	int read = fscanf(f, "%8s", id);
	fclose(f);
	if (read != 1)
		return 0;
	*serial = (uint32_t)strtoul(id, NULL, 16);
	*max_component = 255;
	*flags = 0;
	if (name_size)
		name[0] = 0;
	if (fs_name_size)
		fs_name[0] = 0;
	return 1;
}
