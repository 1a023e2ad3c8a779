/* Stand-in for msacm32.dll, the Windows Audio Compression Manager, which Mono lacks. It has the
   stream calls that NAudio's MP3 frame decompressor makes, decoding MPEG audio to 16-bit PCM with
   the system's libmpg123. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "waveformat.h"
#include <mpg123.h>

#define ACMERR_NOTPOSSIBLE 512
#define MMSYSERR_INVALHANDLE 5
#define ACM_STREAMOPENF_QUERY 1
#define ACM_STREAMSIZEF_DESTINATION 1
#define ACM_STREAMCONVERTF_START 0x10
#define ACMSTREAMHEADER_STATUSF_DONE 0x10000
#define ACMSTREAMHEADER_STATUSF_PREPARED 0x20000

typedef struct {
	uint32_t size, status;
	uintptr_t user;
	uint8_t *src;
	uint32_t src_length, src_used;
	uintptr_t src_user;
	uint8_t *dst;
	uint32_t dst_length, dst_used;
	uintptr_t dst_user;
} ACMSTREAMHEADER;

typedef struct {
	mpg123_handle *decoder;
	long rate;
	int channels;
} Stream;

static int open_decoder(Stream *s)
{
	int error;
	if (s->decoder) {
		mpg123_close(s->decoder);
		mpg123_delete(s->decoder);
	}
	s->decoder = mpg123_new(NULL, &error);
	if (!s->decoder)
		return -1;
	mpg123_param(s->decoder, MPG123_ADD_FLAGS, MPG123_QUIET, 0);
	mpg123_format_none(s->decoder);
	mpg123_format(s->decoder, s->rate, s->channels == 1 ? MPG123_MONO : MPG123_STEREO, MPG123_ENC_SIGNED_16);
	return mpg123_open_feed(s->decoder);
}

int acmFormatSuggest(void *driver, const WAVEFORMATEX *src, WAVEFORMATEX *dst, uint32_t size, uint32_t flags)
{
	if (src->tag != 0x55 || size < 16)
		return ACMERR_NOTPOSSIBLE;
	dst->tag = 1;
	dst->channels = src->channels;
	dst->rate = src->rate;
	dst->bits = 16;
	dst->block_align = 2 * src->channels;
	dst->bytes_per_second = dst->rate * dst->block_align;
	if (size > 16)
		dst->extra = 0;
	return 0;
}

int acmStreamOpen(Stream **stream, void *driver, const WAVEFORMATEX *src, const WAVEFORMATEX *dst,
	void *filter, uintptr_t callback, uintptr_t instance, uint32_t flags)
{
	if (src->tag != 0x55 || dst->tag != 1 || dst->bits != 16 || dst->channels != src->channels || dst->rate != src->rate)
		return ACMERR_NOTPOSSIBLE;
	if (flags & ACM_STREAMOPENF_QUERY)
		return 0;
	mpg123_init();
	Stream *s = calloc(1, sizeof(Stream));
	s->rate = src->rate;
	s->channels = src->channels;
	if (open_decoder(s) != MPG123_OK) {
		free(s);
		return ACMERR_NOTPOSSIBLE;
	}
	*stream = s;
	return 0;
}

/* A frame of 1152 samples may come from as little as 72 bytes, so the destination is sized for
   that ratio, with room for what the decoder still holds. */
int acmStreamSize(Stream *s, uint32_t input, uint32_t *output, uint32_t flags)
{
	if (!s)
		return MMSYSERR_INVALHANDLE;
	*output = (flags & ACM_STREAMSIZEF_DESTINATION) ? input / 16 + 1 : input * 32 + 1152 * 4 * 2;
	return 0;
}

int acmStreamPrepareHeader(Stream *s, ACMSTREAMHEADER *header, uint32_t flags)
{
	header->status |= ACMSTREAMHEADER_STATUSF_PREPARED;
	return s ? 0 : MMSYSERR_INVALHANDLE;
}

int acmStreamUnprepareHeader(Stream *s, ACMSTREAMHEADER *header, uint32_t flags)
{
	header->status &= ~ACMSTREAMHEADER_STATUSF_PREPARED;
	return s ? 0 : MMSYSERR_INVALHANDLE;
}

int acmStreamReset(Stream *s, uint32_t flags)
{
	return s && open_decoder(s) == MPG123_OK ? 0 : MMSYSERR_INVALHANDLE;
}

/* All the input is taken; the output is what the decoder has ready after it. */
int acmStreamConvert(Stream *s, ACMSTREAMHEADER *header, uint32_t flags)
{
	if (!s)
		return MMSYSERR_INVALHANDLE;
	if ((flags & ACM_STREAMCONVERTF_START) && open_decoder(s) != MPG123_OK)
		return ACMERR_NOTPOSSIBLE;
	size_t done = 0, total = 0;
	const uint8_t *input = header->src;
	size_t input_size = header->src_length;
	int result;
	do {
		result = mpg123_decode(s->decoder, input, input_size, header->dst + total, header->dst_length - total, &done);
		total += done;
		input = NULL;
		input_size = 0;
	} while ((result == MPG123_OK || result == MPG123_NEW_FORMAT) && total < header->dst_length);
	header->src_used = header->src_length;
	header->dst_used = (uint32_t)total;
	header->status |= ACMSTREAMHEADER_STATUSF_DONE;
	return result == MPG123_ERR ? ACMERR_NOTPOSSIBLE : 0;
}

int acmStreamClose(Stream *s, uint32_t flags)
{
	if (!s)
		return MMSYSERR_INVALHANDLE;
	mpg123_close(s->decoder);
	mpg123_delete(s->decoder);
	free(s);
	return 0;
}
