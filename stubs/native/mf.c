/* Stand-in for Media Foundation (mfplat.dll and mfreadwrite.dll), which Mono lacks. NAudio's
   MediaFoundationReader reads, through it, the audio files whose names NAudio does not know
   (such as the program's .tmp and .mix files): this source reader opens a WAV file, whatever
   its name, and delivers its samples as 16-bit PCM, converting 32-bit float samples. Only the
   calls and COM methods that the reader makes are served; the others answer E_NOTIMPL. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "waveformat.h"

typedef int32_t HRESULT;
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;

#define S_OK 0
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define MF_E_ATTRIBUTENOTFOUND ((HRESULT)0xC00D36E6)
#define MF_E_UNSUPPORTED_BYTESTREAM_TYPE ((HRESULT)0xC00D36C4)
#define ENDOFSTREAM 2
#define VT_UI8 21

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IMFAttributes = { 0x2CD2D921, 0xC447, 0x44A7, { 0xA1, 0x3C, 0x4A, 0xDA, 0xBF, 0xC2, 0x47, 0xE3 } };
static const GUID IID_IMFMediaType = { 0x44AE0FA8, 0xEA31, 0x4109, { 0x8D, 0x2E, 0x4C, 0xAE, 0x49, 0x97, 0xC5, 0x55 } };
static const GUID IID_IMFSourceReader = { 0x70ae66f2, 0xc809, 0x4e4f, { 0x89, 0x15, 0xbd, 0xcb, 0x40, 0x6b, 0x79, 0x93 } };
static const GUID IID_IMFSample = { 0xc40a00f2, 0xb93a, 0x4d80, { 0xae, 0x8c, 0x5a, 0x1c, 0x63, 0x4f, 0x58, 0xe4 } };
static const GUID IID_IMFMediaBuffer = { 0x045FA593, 0x8799, 0x42b8, { 0xBC, 0x8D, 0x89, 0x68, 0xC6, 0x45, 0x35, 0x07 } };
static const GUID MF_MT_MAJOR_TYPE = { 0x48eba18e, 0xf8c9, 0x4687, { 0xbf, 0x11, 0x0a, 0x74, 0xc9, 0xf9, 0x6a, 0x8f } };
static const GUID MF_MT_SUBTYPE = { 0xf7e34c9a, 0x42e8, 0x4714, { 0xb7, 0x4b, 0xcb, 0x29, 0xd7, 0x2c, 0x35, 0xe5 } };
static const GUID MF_MT_AUDIO_NUM_CHANNELS = { 0x37e48bf5, 0x645e, 0x4c5b, { 0x89, 0xde, 0xad, 0xa9, 0xe2, 0x9b, 0x69, 0x6a } };
static const GUID MF_MT_AUDIO_SAMPLES_PER_SECOND = { 0x5faeeae7, 0x0290, 0x4c31, { 0x9e, 0x8a, 0xc5, 0x34, 0xf6, 0x8d, 0x9d, 0xba } };
static const GUID MF_MT_AUDIO_BITS_PER_SAMPLE = { 0xf2deb57f, 0x40fa, 0x4764, { 0xaa, 0x33, 0xed, 0x4f, 0x2d, 0x1f, 0xf6, 0x69 } };
static const GUID MF_MT_AUDIO_AVG_BYTES_PER_SECOND = { 0x1aab75c8, 0xcfef, 0x451c, { 0xab, 0x95, 0xac, 0x03, 0x4b, 0x8e, 0x17, 0x31 } };
static const GUID MF_PD_DURATION = { 0x6c990d33, 0xbb8e, 0x477a, { 0x85, 0x98, 0x0d, 0x5d, 0x96, 0xfc, 0xd8, 0x8a } };
static const GUID MFMediaType_Audio = { 0x73647561, 0x0000, 0x0010, { 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71 } };
static const GUID MFAudioFormat_PCM = { 0x00000001, 0x0000, 0x0010, { 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71 } };

typedef HRESULT (*method)();

/* Every object starts with its vtable, its reference count and the interface it serves. */
typedef struct {
	method *vtbl;
	int refs;
	const GUID *iid;
	void (*destroy)(void *);
} Object;

static HRESULT not_implemented(void) { return E_NOTIMPL; }

static HRESULT query_interface(Object *o, const GUID *iid, void **out)
{
	if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, o->iid, sizeof(GUID))
		&& !(o->iid == &IID_IMFMediaType && !memcmp(iid, &IID_IMFAttributes, sizeof(GUID)))) {
		*out = NULL;
		return E_NOINTERFACE;
	}
	o->refs++;
	*out = o;
	return S_OK;
}

static uint32_t add_ref(Object *o) { return ++o->refs; }

static uint32_t release(Object *o)
{
	int refs = --o->refs;
	if (refs == 0) {
		if (o->destroy)
			o->destroy(o);
		free(o);
	}
	return refs;
}

static method *new_vtable(int size)
{
	method *vtbl = malloc(sizeof(method) * size);
	for (int i = 0; i < size; i++)
		vtbl[i] = not_implemented;
	vtbl[0] = (method)query_interface;
	vtbl[1] = (method)add_ref;
	vtbl[2] = (method)release;
	return vtbl;
}

static void *new_object(size_t size, method *vtbl, const GUID *iid, void (*destroy)(void *))
{
	Object *o = calloc(1, size);
	o->vtbl = vtbl;
	o->refs = 1;
	o->iid = iid;
	o->destroy = destroy;
	return o;
}

/* IMFMediaType: the attributes are a small table of UINT32 and GUID values. */
typedef struct {
	GUID key;
	int is_guid;
	uint32_t value;
	GUID guid;
} Attribute;

typedef struct {
	Object base;
	Attribute items[16];
	int count;
} MediaType;

static Attribute *find(MediaType *t, const GUID *key, int create)
{
	for (int i = 0; i < t->count; i++)
		if (!memcmp(&t->items[i].key, key, sizeof(GUID)))
			return &t->items[i];
	if (!create || t->count == 16)
		return NULL;
	t->items[t->count].key = *key;
	return &t->items[t->count++];
}

static HRESULT get_uint32(MediaType *t, const GUID *key, uint32_t *value)
{
	Attribute *a = find(t, key, 0);
	if (!a || a->is_guid)
		return MF_E_ATTRIBUTENOTFOUND;
	*value = a->value;
	return S_OK;
}

static HRESULT get_guid(MediaType *t, const GUID *key, GUID *value)
{
	Attribute *a = find(t, key, 0);
	if (!a || !a->is_guid)
		return MF_E_ATTRIBUTENOTFOUND;
	*value = a->guid;
	return S_OK;
}

static HRESULT set_uint32(MediaType *t, const GUID *key, uint32_t value)
{
	Attribute *a = find(t, key, 1);
	if (!a)
		return E_FAIL;
	a->is_guid = 0;
	a->value = value;
	return S_OK;
}

static HRESULT set_guid(MediaType *t, const GUID *key, const GUID *value)
{
	Attribute *a = find(t, key, 1);
	if (!a)
		return E_FAIL;
	a->is_guid = 1;
	a->guid = *value;
	return S_OK;
}

static method *media_type_vtbl;

static MediaType *new_media_type(void)
{
	if (!media_type_vtbl) {
		media_type_vtbl = new_vtable(38);
		media_type_vtbl[7] = (method)get_uint32;
		media_type_vtbl[10] = (method)get_guid;
		media_type_vtbl[21] = (method)set_uint32;
		media_type_vtbl[24] = (method)set_guid;
	}
	return new_object(sizeof(MediaType), media_type_vtbl, &IID_IMFMediaType, NULL);
}

/* IMFMediaBuffer and IMFSample: one buffer of 16-bit PCM per sample. */
typedef struct {
	Object base;
	uint8_t *data;
	uint32_t length;
} Buffer;

static HRESULT buffer_lock(Buffer *b, uint8_t **data, uint32_t *max, uint32_t *current)
{
	*data = b->data;
	if (max)
		*max = b->length;
	if (current)
		*current = b->length;
	return S_OK;
}

static HRESULT buffer_unlock(Buffer *b) { return S_OK; }

static void buffer_destroy(void *o) { free(((Buffer *)o)->data); }

typedef struct {
	Object base;
	Buffer *buffer;
} Sample;

static HRESULT sample_buffer(Sample *s, Buffer **out)
{
	s->buffer->base.refs++;
	*out = s->buffer;
	return S_OK;
}

static void sample_destroy(void *o) { release(&((Sample *)o)->buffer->base); }

static method *buffer_vtbl, *sample_vtbl;

static Sample *new_sample(uint8_t *data, uint32_t length)
{
	if (!buffer_vtbl) {
		buffer_vtbl = new_vtable(8);
		buffer_vtbl[3] = (method)buffer_lock;
		buffer_vtbl[4] = (method)buffer_unlock;
		sample_vtbl = new_vtable(47);
		sample_vtbl[41] = (method)sample_buffer;
	}
	Buffer *b = new_object(sizeof(Buffer), buffer_vtbl, &IID_IMFMediaBuffer, buffer_destroy);
	b->data = data;
	b->length = length;
	Sample *s = new_object(sizeof(Sample), sample_vtbl, &IID_IMFSample, sample_destroy);
	s->buffer = b;
	return s;
}

/* IMFSourceReader over a WAV file. */
typedef struct {
	Object base;
	FILE *file;
	WAVEFORMATEX format;
	uint32_t data_left, total;
	uint64_t frames_read;
} Reader;

static HRESULT set_stream_selection(Reader *r, int32_t stream, int32_t selected) { return S_OK; }

static HRESULT current_media_type(Reader *r, int32_t stream, MediaType **out)
{
	MediaType *t = new_media_type();
	set_guid(t, &MF_MT_MAJOR_TYPE, &MFMediaType_Audio);
	set_guid(t, &MF_MT_SUBTYPE, &MFAudioFormat_PCM);
	set_uint32(t, &MF_MT_AUDIO_NUM_CHANNELS, r->format.channels);
	set_uint32(t, &MF_MT_AUDIO_SAMPLES_PER_SECOND, r->format.rate);
	set_uint32(t, &MF_MT_AUDIO_BITS_PER_SAMPLE, 16);
	set_uint32(t, &MF_MT_AUDIO_AVG_BYTES_PER_SECOND, r->format.rate * r->format.channels * 2);
	*out = t;
	return S_OK;
}

/* The output is always 16-bit PCM at the file's rate and channel count, which is what the reader
   asks for. */
static HRESULT set_current_media_type(Reader *r, int32_t stream, void *reserved, MediaType *type) { return S_OK; }

static HRESULT read_sample(Reader *r, int32_t stream, int32_t control, int32_t *actual, int32_t *flags, int64_t *timestamp, Sample **out)
{
	uint32_t in_size = r->format.bits / 8, frames = r->format.rate / 10, want = frames * r->format.block_align;
	if (want > r->data_left)
		want = r->data_left - r->data_left % r->format.block_align;
	*actual = 0;
	*timestamp = (int64_t)(r->frames_read * 10000000ull / r->format.rate);
	*out = NULL;
	if (want == 0) {
		*flags = ENDOFSTREAM;
		return S_OK;
	}
	uint8_t *raw = malloc(want);
	size_t got = fread(raw, 1, want, r->file);
	got -= got % r->format.block_align;
	r->data_left -= want;
	uint32_t count = (uint32_t)(got / in_size);
	int16_t *pcm = malloc(count * 2 + 2);
	for (uint32_t i = 0; i < count; i++) {
		if (r->format.tag == 3) {
			float f;
			memcpy(&f, raw + i * 4, 4);
			f = f > 1 ? 1 : f < -1 ? -1 : f;
			pcm[i] = (int16_t)(f * 32767);
		} else {
			memcpy(&pcm[i], raw + i * 2, 2);
		}
	}
	free(raw);
	r->frames_read += got / r->format.block_align;
	*flags = 0;
	*out = new_sample((uint8_t *)pcm, count * 2);
	return S_OK;
}

static HRESULT presentation_attribute(Reader *r, int32_t stream, const GUID *key, uint8_t *variant)
{
	if (memcmp(key, &MF_PD_DURATION, sizeof(GUID)))
		return MF_E_ATTRIBUTENOTFOUND;
	uint64_t duration = (uint64_t)r->total / r->format.block_align * 10000000ull / r->format.rate;
	memset(variant, 0, 16);
	*(uint16_t *)variant = VT_UI8;
	memcpy(variant + 8, &duration, 8);
	return S_OK;
}

static void reader_destroy(void *o) { fclose(((Reader *)o)->file); }

static method *reader_vtbl;

/* The file name comes as UTF-16; it is read as UTF-8. */
static void to_utf8(const uint16_t *in, char *out, size_t size)
{
	size_t n = 0;
	for (; *in && n + 4 < size; in++) {
		uint32_t c = *in;
		if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
		if (c < 0x80) out[n++] = (char)c;
		else if (c < 0x800) { out[n++] = 0xC0 | c >> 6; out[n++] = 0x80 | (c & 63); }
		else if (c < 0x10000) { out[n++] = 0xE0 | c >> 12; out[n++] = 0x80 | (c >> 6 & 63); out[n++] = 0x80 | (c & 63); }
		else { out[n++] = 0xF0 | c >> 18; out[n++] = 0x80 | (c >> 12 & 63); out[n++] = 0x80 | (c >> 6 & 63); out[n++] = 0x80 | (c & 63); }
	}
	out[n] = 0;
}

HRESULT MFStartup(uint32_t version, uint32_t flags) { return S_OK; }
HRESULT MFShutdown(void) { return S_OK; }

HRESULT MFCreateMediaType(MediaType **out)
{
	*out = new_media_type();
	return S_OK;
}

HRESULT MFCreateSourceReaderFromURL(const uint16_t *url, void *attributes, Reader **out)
{
	char path[4096], id[4];
	uint32_t size;
	to_utf8(url, path, sizeof path);
	FILE *f = fopen(path, "rb");
	if (!f)
		return MF_E_UNSUPPORTED_BYTESTREAM_TYPE;
	WAVEFORMATEX format = { 0 };
	int have_format = 0;
	fseek(f, 12, SEEK_SET);
	while (fread(id, 1, 4, f) == 4 && fread(&size, 4, 1, f) == 1) {
		if (!memcmp(id, "fmt ", 4)) {
			fread(&format, 1, 16, f);
			fseek(f, (long)size - 16 + (size & 1), SEEK_CUR);
			have_format = 1;
		} else if (!memcmp(id, "data", 4) && have_format
			&& ((format.tag == 1 && format.bits == 16) || (format.tag == 3 && format.bits == 32))) {
			if (!reader_vtbl) {
				reader_vtbl = new_vtable(13);
				reader_vtbl[4] = (method)set_stream_selection;
				reader_vtbl[6] = (method)current_media_type;
				reader_vtbl[7] = (method)set_current_media_type;
				reader_vtbl[9] = (method)read_sample;
				reader_vtbl[12] = (method)presentation_attribute;
			}
			Reader *r = new_object(sizeof(Reader), reader_vtbl, &IID_IMFSourceReader, reader_destroy);
			r->file = f;
			r->format = format;
			r->data_left = r->total = size;
			*out = r;
			return S_OK;
		} else {
			fseek(f, size + (size & 1), SEEK_CUR);
		}
	}
	fclose(f);
	return MF_E_UNSUPPORTED_BYTESTREAM_TYPE;
}
