/* WAVEFORMATEX, the Windows description of a wave format, as the callers lay it out. */
#ifndef WAVEFORMAT_H
#define WAVEFORMAT_H
#include <stdint.h>
#pragma pack(push, 2)
typedef struct {
	uint16_t tag, channels;
	uint32_t rate, bytes_per_second;
	uint16_t block_align, bits, extra;
} WAVEFORMATEX;
#pragma pack(pop)
#endif
