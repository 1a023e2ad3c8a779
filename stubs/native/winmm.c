/* Stand-in for the winmm.dll sound device calls, which Mono lacks. There is one input device,
   whose samples come, in real time, from the WAV file named by VA_INPUT_WAV (silence when unset
   or after its end), and one output device, which writes what it is given, in real time, into a
   WAV file per opened device in the folder named by VA_OUTPUT_DIR (out-<pid>-<n>.wav), scaled by
   the output volume. Buffers are returned through the callback the caller chose: a function is
   called, an event is set and a window is posted its message, through the Mono runtime. */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "waveformat.h"
#include <time.h>
#include <unistd.h>
#include "host.h"

#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define WAVERR_BADFORMAT 32
#define WAVE_FORMAT_QUERY 1
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_WINDOW 0x10000
#define CALLBACK_FUNCTION 0x30000
#define CALLBACK_EVENT 0x50000
#define WHDR_DONE 1
#define WHDR_PREPARED 2
#define WHDR_INQUEUE 0x10
#define WOM_OPEN 0x3BB
#define WOM_CLOSE 0x3BC
#define WOM_DONE 0x3BD
#define WIM_OPEN 0x3BE
#define WIM_CLOSE 0x3BF
#define WIM_DATA 0x3C0
#define TIME_BYTES 4

typedef struct WAVEHDR {
	char *data;
	uint32_t length, recorded;
	uintptr_t user;
	uint32_t flags, loops;
	struct WAVEHDR *next;
	uintptr_t reserved;
} WAVEHDR;

typedef struct {
	uint32_t type;
	uint32_t value;
} MMTIME;

typedef void (*wave_proc)(void *, uint32_t, uintptr_t, uintptr_t, uintptr_t);

typedef struct {
	int input;
	WAVEFORMATEX format;
	uintptr_t callback, instance;
	uint32_t callback_type;
	pthread_mutex_t lock;
	pthread_cond_t wake;
	WAVEHDR *queue[1024];
	int head, count;
	int running, paused, working;
	FILE *source;
	uint64_t position;
	FILE *file;
	uint32_t written;
} Device;

static uint32_t volume = 0xFFFFFFFF;
static int opened_outputs;

/* A function is called from the device's thread through the runtime, which that thread enters
   only for the call. */
static void notify(Device *d, uint32_t message, WAVEHDR *header)
{
	uint32_t kind = d->callback_type & CALLBACK_TYPEMASK;
	wave_proc function = (wave_proc)d->callback;
	if (kind == CALLBACK_FUNCTION && function) {
		void *cookie = host_enter();
		function(d, message, d->instance, (uintptr_t)header, 0);
		host_leave(cookie);
	} else if (kind == CALLBACK_EVENT && d->callback && message != WOM_CLOSE && message != WIM_CLOSE) {
		/* After closing, the caller may have closed its event already. */
		void *args[] = { &d->callback };
		host_invoke(NULL, "System.Threading", "NativeEventCalls", "SetEvent_internal", 1, args);
	} else if (kind == CALLBACK_WINDOW && d->callback) {
		intptr_t window = (intptr_t)d->callback, w = (intptr_t)d, l = (intptr_t)header;
		int msg = (int)message;
		void *args[] = { &window, &msg, &w, &l };
		host_invoke("System.Windows.Forms", "System.Windows.Forms", "XplatUI", "PostMessage", 4, args);
	}
}

static void sleep_for(uint64_t bytes, const WAVEFORMATEX *f)
{
	uint64_t ns = f->bytes_per_second ? bytes * 1000000000ull / f->bytes_per_second : 0;
	struct timespec t = { (time_t)(ns / 1000000000ull), (long)(ns % 1000000000ull) };
	/* The runtime's signals interrupt the sleep; it goes on for the time left. */
	while (nanosleep(&t, &t) == -1 && errno == EINTR)
		;
}

static void write_wav_header(Device *d)
{
	uint32_t riff = 36 + d->written, fmt = 16, data = d->written;
	fseek(d->file, 0, SEEK_SET);
	fwrite("RIFF", 1, 4, d->file);
	fwrite(&riff, 4, 1, d->file);
	fwrite("WAVEfmt ", 1, 8, d->file);
	fwrite(&fmt, 4, 1, d->file);
	fwrite(&d->format, 16, 1, d->file);
	fwrite("data", 1, 4, d->file);
	fwrite(&data, 4, 1, d->file);
	fseek(d->file, 0, SEEK_END);
}

/* The input's source: the data chunk of the WAV file named by VA_INPUT_WAV. */
static FILE *open_source(void)
{
	const char *path = getenv("VA_INPUT_WAV");
	FILE *f = path ? fopen(path, "rb") : NULL;
	char id[4];
	uint32_t size;
	if (!f || fseek(f, 12, SEEK_SET) != 0)
		return f;
	while (fread(id, 1, 4, f) == 4 && fread(&size, 4, 1, f) == 1) {
		if (memcmp(id, "data", 4) == 0)
			return f;
		fseek(f, size + (size & 1), SEEK_CUR);
	}
	fclose(f);
	return NULL;
}

static WAVEHDR *take(Device *d)
{
	WAVEHDR *h = d->queue[d->head];
	d->head = (d->head + 1) % 1024;
	d->count--;
	return h;
}

static void finish(Device *d, WAVEHDR *h)
{
	h->flags = (h->flags & ~WHDR_INQUEUE) | WHDR_DONE;
	notify(d, d->input ? WIM_DATA : WOM_DONE, h);
}

/* The device's thread works through the queue in real time and ends when there is nothing to
   do; start() starts it again. */
static void *run(void *arg)
{
	Device *d = arg;
	host_own_thread();
	pthread_mutex_lock(&d->lock);
	while (d->running && !d->paused && d->count > 0) {
		WAVEHDR *h = d->queue[d->head];
		pthread_mutex_unlock(&d->lock);
		if (d->input) {
			size_t got = d->source ? fread(h->data, 1, h->length, d->source) : 0;
			memset(h->data + got, 0, h->length - got);
			h->recorded = h->length;
		} else if (d->file) {
			if (d->format.bits == 16) {
				int16_t *s = (int16_t *)h->data;
				for (uint32_t i = 0; i < h->length / 2; i++) {
					uint32_t v = (d->format.channels == 2 && (i & 1)) ? volume >> 16 : volume & 0xFFFF;
					int16_t scaled = (int16_t)(s[i] * (int64_t)v / 0xFFFF);
					fwrite(&scaled, 2, 1, d->file);
				}
			} else {
				fwrite(h->data, 1, h->length, d->file);
			}
			d->written += h->length;
		}
		sleep_for(h->length, &d->format);
		pthread_mutex_lock(&d->lock);
		if (d->count > 0 && d->queue[d->head] == h) {
			take(d);
			d->position += h->length;
			pthread_mutex_unlock(&d->lock);
			finish(d, h);
			pthread_mutex_lock(&d->lock);
		}
	}
	d->working = 0;
	pthread_cond_broadcast(&d->wake);
	pthread_mutex_unlock(&d->lock);
	return NULL;
}

/* Called with the lock held. */
static void start(Device *d)
{
	if (d->working || !d->running || d->paused || d->count == 0)
		return;
	pthread_t thread;
	d->working = 1;
	pthread_create(&thread, NULL, run, d);
	pthread_detach(thread);
}

static int open_device(Device **out, int input, uintptr_t id, const WAVEFORMATEX *format, uintptr_t callback, uintptr_t instance, uint32_t flags)
{
	if (id != 0 && id != (uintptr_t)-1 && id != 0xFFFFFFFF)
		return MMSYSERR_BADDEVICEID;
	if (format->tag != 1 && format->tag != 3)
		return WAVERR_BADFORMAT;
	if (flags & WAVE_FORMAT_QUERY)
		return 0;
	Device *d = calloc(1, sizeof(Device));
	d->input = input;
	memcpy(&d->format, format, 16);
	d->callback = callback;
	d->instance = instance;
	d->callback_type = flags;
	d->running = !input;
	pthread_mutex_init(&d->lock, NULL);
	pthread_cond_init(&d->wake, NULL);
	const char *folder = getenv("VA_OUTPUT_DIR");
	if (!input && folder) {
		char path[4096];
		snprintf(path, sizeof path, "%s/out-%d-%d.wav", folder, (int)getpid(), ++opened_outputs);
		d->file = fopen(path, "w+b");
		if (d->file)
			write_wav_header(d);
	}
	d->source = input ? open_source() : NULL;
	*out = d;
	notify(d, input ? WIM_OPEN : WOM_OPEN, NULL);
	return 0;
}

static int queue_buffer(Device *d, WAVEHDR *h)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	if (d->count == 1024) {
		pthread_mutex_unlock(&d->lock);
		return MMSYSERR_INVALPARAM;
	}
	h->flags = (h->flags & ~WHDR_DONE) | WHDR_INQUEUE;
	d->queue[(d->head + d->count++) % 1024] = h;
	start(d);
	pthread_mutex_unlock(&d->lock);
	return 0;
}

/* Returns every queued buffer to the caller. */
static int reset(Device *d, int stop)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	if (stop)
		d->running = 0;
	/* A caller that was never disposed is closed by its finalizer, which may have finalized its
	   callback first, so the caller hears of the device no more. */
	if (host_finalizing())
		d->callback = 0;
	while (d->count > 0) {
		WAVEHDR *h = take(d);
		if (d->input)
			h->recorded = 0;
		pthread_mutex_unlock(&d->lock);
		finish(d, h);
		pthread_mutex_lock(&d->lock);
	}
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static int set_state(Device *d, int running, int paused)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	d->running = running;
	d->paused = paused;
	start(d);
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static int close_device(Device *d)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	reset(d, 1);
	pthread_mutex_lock(&d->lock);
	while (d->working)
		pthread_cond_wait(&d->wake, &d->lock);
	pthread_mutex_unlock(&d->lock);
	if (d->source)
		fclose(d->source);
	if (d->file) {
		write_wav_header(d);
		fclose(d->file);
	}
	notify(d, d->input ? WIM_CLOSE : WOM_CLOSE, NULL);
	free(d);
	return 0;
}

static int position(Device *d, MMTIME *time)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	time->type = TIME_BYTES;
	time->value = (uint32_t)d->position;
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static int caps(void *caps, uint32_t size, int input)
{
	/* The name is 32 characters, one or two bytes each; the fields after it take 8 bytes for
	   an input and 12 for an output, plus 48 for the GUIDs of the extended form. */
	uint32_t rest = input ? 8 : 12, name = size - 8 - rest;
	if (name != 32 && name != 64)
		name -= 48;
	if (name != 32 && name != 64)
		return MMSYSERR_INVALPARAM;
	const char *text = input ? "Stand-in input (WAV file)" : "Stand-in output (WAV files)";
	memset(caps, 0, size);
	for (size_t i = 0; text[i]; i++)
		((char *)caps)[8 + i * (name / 32)] = text[i];
	uint8_t *after = (uint8_t *)caps + 8 + name;
	*(uint32_t *)after = 0xFFFFF;   /* every standard format */
	*(uint16_t *)(after + 4) = 2;   /* channels */
	if (!input)
		*(uint32_t *)(after + 8) = 0x4;   /* volume control */
	return 0;
}

uint32_t waveOutGetNumDevs(void) { return 1; }
uint32_t waveInGetNumDevs(void) { return 1; }
int waveOutGetDevCaps(uintptr_t id, void *c, uint32_t size) { return id ? MMSYSERR_BADDEVICEID : caps(c, size, 0); }
int waveInGetDevCaps(uintptr_t id, void *c, uint32_t size) { return id ? MMSYSERR_BADDEVICEID : caps(c, size, 1); }

int waveOutOpen(Device **d, uintptr_t id, const WAVEFORMATEX *f, uintptr_t cb, uintptr_t inst, uint32_t flags) { return open_device(d, 0, id, f, cb, inst, flags); }
int waveInOpen(Device **d, uintptr_t id, const WAVEFORMATEX *f, uintptr_t cb, uintptr_t inst, uint32_t flags) { return open_device(d, 1, id, f, cb, inst, flags); }

int waveOutPrepareHeader(Device *d, WAVEHDR *h, uint32_t size) { h->flags |= WHDR_PREPARED; return d ? 0 : MMSYSERR_INVALHANDLE; }
int waveInPrepareHeader(Device *d, WAVEHDR *h, uint32_t size) { h->flags |= WHDR_PREPARED; return d ? 0 : MMSYSERR_INVALHANDLE; }
int waveOutUnprepareHeader(Device *d, WAVEHDR *h, uint32_t size) { h->flags &= ~WHDR_PREPARED; return d ? 0 : MMSYSERR_INVALHANDLE; }
int waveInUnprepareHeader(Device *d, WAVEHDR *h, uint32_t size) { h->flags &= ~WHDR_PREPARED; return d ? 0 : MMSYSERR_INVALHANDLE; }

int waveOutWrite(Device *d, WAVEHDR *h, uint32_t size) { return queue_buffer(d, h); }
int waveInAddBuffer(Device *d, WAVEHDR *h, uint32_t size) { return queue_buffer(d, h); }

int waveInStart(Device *d) { return set_state(d, 1, 0); }
/* Stopping returns the buffer being filled, as the device does, so the caller hears of it. */
int waveInStop(Device *d)
{
	int result = set_state(d, 0, 0);
	if (result == 0) {
		pthread_mutex_lock(&d->lock);
		WAVEHDR *h = d->count > 0 ? take(d) : NULL;
		pthread_mutex_unlock(&d->lock);
		if (h) {
			h->recorded = 0;
			finish(d, h);
		}
	}
	return result;
}
int waveOutPause(Device *d) { return set_state(d, 1, 1); }
int waveOutRestart(Device *d) { return set_state(d, 1, 0); }
int waveOutReset(Device *d) { return reset(d, 0); }
int waveInReset(Device *d) { return reset(d, 1); }
int waveOutClose(Device *d) { return close_device(d); }
int waveInClose(Device *d) { return close_device(d); }
int waveOutGetPosition(Device *d, MMTIME *t, uint32_t size) { return position(d, t); }
int waveInGetPosition(Device *d, MMTIME *t, uint32_t size) { return position(d, t); }

int waveOutGetVolume(uintptr_t d, uint32_t *v) { *v = volume; return 0; }
int waveOutSetVolume(uintptr_t d, uint32_t v) { volume = v; return 0; }
