/* Stand-in for the Windows winmm.dll mciSendString the game calls: media opened under an alias play nothing, and their position runs on the clock. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_MISSING_PARAMETER 273
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_DUPLICATE_ALIAS 289

enum { STOPPED, PLAYING, PAUSED };

static struct media { char alias[128]; int open, mode, speed; double length, base, since; } media[16];

static double now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

/* Milliseconds into the media: at the end, playing stops. */
static double position(struct media *m)
{
	double p = m->base + (m->mode == PLAYING ? (now() - m->since) * m->speed / 1000.0 : 0);
	if (p >= m->length) {
		p = m->length;
		if (m->mode == PLAYING) { m->mode = STOPPED; m->base = p; }
	}
	return p;
}

static unsigned le(const unsigned char *b, int n) { unsigned v = 0; while (n--) v = v << 8 | b[n]; return v; }

/* A WAV file's data over its byte rate. */
static double wav_length(const unsigned char *b, size_t n)
{
	unsigned rate = 0;
	for (size_t i = 12; i + 8 <= n; i += 8 + ((le(b + i + 4, 4) + 1) & ~1u)) {
		if (!memcmp(b + i, "fmt ", 4) && i + 20 <= n) rate = le(b + i + 16, 4);
		if (!memcmp(b + i, "data", 4)) return rate ? le(b + i + 4, 4) * 1000.0 / rate : 0;
	}
	return 0;
}

/* An MPEG audio layer III file's frames, after its ID3 tag. */
static double mp3_length(const unsigned char *b, size_t n)
{
	double ms = 0;
	size_t i;
	static const int kbps[2][15] = { { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
		{ 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 } };
	static const int hz[3] = { 44100, 48000, 32000 };
	i = n >= 10 && !memcmp(b, "ID3", 3) ? 10 + ((b[6] & 127) << 21 | (b[7] & 127) << 14 | (b[8] & 127) << 7 | (b[9] & 127)) : 0;
	while (i + 4 <= n) {
		int version = b[i + 1] >> 3 & 3, br = b[i + 2] >> 4, sr = b[i + 2] >> 2 & 3;
		if (b[i] != 0xFF || (b[i + 1] & 0xE0) != 0xE0 || version == 1 || (b[i + 1] >> 1 & 3) != 1 || br == 0 || br == 15 || sr == 3) { i++; continue; }
		int mpeg1 = version == 3, rate_hz = hz[sr] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
		i += (mpeg1 ? 144 : 72) * kbps[!mpeg1][br] * 1000 / rate_hz + (b[i + 2] >> 1 & 1);
		ms += (mpeg1 ? 1152 : 576) * 1000.0 / rate_hz;
	}
	return ms;
}

/* The length in ms of a WAV or MP3 file; 0 for anything else. */
static double length_of(FILE *f)
{
	fseek(f, 0, SEEK_END);
	long size = ftell(f);
	rewind(f);
	unsigned char *b = size > 0 ? malloc(size) : NULL;
	size_t n = b ? fread(b, 1, size, f) : 0;
	double ms = n >= 12 && !memcmp(b, "RIFF", 4) ? wav_length(b, n) : mp3_length(b, n);
	free(b);
	return ms;
}

static struct media *find(const char *alias)
{
	for (int i = 0; i < 16; i++)
		if (media[i].open && !strcasecmp(media[i].alias, alias)) return &media[i];
	return NULL;
}

/* Words of the command; a quoted file name is one word. */
static int words(const char *s, char w[][1024], int max)
{
	int n = 0;
	while (n < max) {
		while (isspace((unsigned char)*s)) s++;
		if (!*s) break;
		int k = 0, quoted = *s == '"';
		s += quoted;
		while (*s && (quoted ? *s != '"' : !isspace((unsigned char)*s))) { if (k < 1023) w[n][k++] = *s; s++; }
		s += quoted && *s;
		w[n++][k] = 0;
	}
	return n;
}

/* open "file" [type t] [alias a] | play a | pause a | stop a | close a | set a speed n | status a length|position|mode */
long long mciSendString(const char *command, char *ret, int retLength, int callback)
{
	static char w[8][1024];
	int n = words(command ? command : "", w, 8);
	if (ret && retLength > 0) ret[0] = 0;
	if (n < 2) return n ? MCIERR_MISSING_PARAMETER : MCIERR_UNRECOGNIZED_COMMAND;
	if (!strcasecmp(w[0], "open")) {
		const char *alias = w[1];
		for (int i = 2; i + 1 < n; i++) if (!strcasecmp(w[i], "alias")) alias = w[i + 1];
		if (find(alias)) return MCIERR_DUPLICATE_ALIAS;
		FILE *f = fopen(w[1], "rb");
		if (!f) return MCIERR_FILE_NOT_FOUND;
		struct media *m = NULL;
		for (int i = 0; i < 16 && !m; i++) if (!media[i].open) m = &media[i];
		if (!m) { fclose(f); return MCIERR_INVALID_DEVICE_NAME; }
		*m = (struct media){ .open = 1, .mode = STOPPED, .speed = 1000, .length = length_of(f) };
		snprintf(m->alias, sizeof m->alias, "%s", alias);
		fclose(f);
		return 0;
	}
	struct media *m = find(w[1]);
	if (!m) return MCIERR_INVALID_DEVICE_NAME;
	double p = position(m);
	if (!strcasecmp(w[0], "play")) { m->base = p; m->since = now(); m->mode = p < m->length ? PLAYING : STOPPED; }
	else if (!strcasecmp(w[0], "pause")) { m->base = p; if (m->mode == PLAYING) m->mode = PAUSED; }
	else if (!strcasecmp(w[0], "stop")) { m->base = p; m->mode = STOPPED; }
	else if (!strcasecmp(w[0], "close")) m->open = 0;
	else if (!strcasecmp(w[0], "set") && n >= 4 && !strcasecmp(w[2], "speed")) { m->base = p; m->since = now(); m->speed = (int)labs(strtol(w[3], NULL, 10)); }
	else if (!strcasecmp(w[0], "status") && n >= 3 && ret && retLength > 0) {
		if (!strcasecmp(w[2], "length")) snprintf(ret, retLength, "%lld", (long long)m->length);
		else if (!strcasecmp(w[2], "position")) snprintf(ret, retLength, "%lld", (long long)p);
		else if (!strcasecmp(w[2], "mode")) snprintf(ret, retLength, "%s", m->mode == PLAYING ? "playing" : m->mode == PAUSED ? "paused" : "stopped");
		else return MCIERR_UNRECOGNIZED_COMMAND;
	}
	else return MCIERR_UNRECOGNIZED_COMMAND;
	return 0;
}
