#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <string.h>
#include <stddef.h>
#include "host.h"

typedef void *(*fn0)(void);
typedef void *(*fn1)(void *);
typedef void *(*fn3)(void *, const char *, const char *);
typedef void *(*fni)(void *, const char *, int);
typedef void *(*fninv)(void *, void *, void **, void **);
typedef void *(*coop_attach)(void *, void **);
typedef void (*coop_detach)(void *, void **);

static __thread int own;

void host_own_thread(void)
{
	own = 1;
}

static int invoke(const char *assembly, const char *ns, const char *cls, const char *method, int argc, void **args);

static void *sym(const char *name)
{
	return dlsym(RTLD_DEFAULT, name);
}

void *host_enter(void)
{
	fn0 root = (fn0)sym("mono_get_root_domain");
	void *dummy;
	return own && root ? ((coop_attach)sym("mono_threads_attach_coop"))(root(), &dummy) : NULL;
}

void host_leave(void *cookie)
{
	void *dummy;
	if (cookie)
		((coop_detach)sym("mono_threads_detach_coop"))(cookie, &dummy);
}

int host_finalizing(void)
{
	char name[16] = "";
	pthread_getname_np(pthread_self(), name, sizeof name);
	return strcmp(name, "Finalizer") == 0;
}

/* assembly is the simple name of a loaded assembly, or NULL for the core library. */
int host_invoke(const char *assembly, const char *ns, const char *cls, const char *method, int argc, void **args)
{
	if (!sym("mono_get_root_domain"))
		return -1;
	void *cookie = host_enter();
	int result = invoke(assembly, ns, cls, method, argc, args);
	host_leave(cookie);
	return result;
}

static int invoke(const char *assembly, const char *ns, const char *cls, const char *method, int argc, void **args)
{
	void *image = assembly ? ((fn1)sym("mono_image_loaded"))((void *)assembly) : ((fn0)sym("mono_get_corlib"))();
	if (!image)
		return -1;
	void *klass = ((fn3)sym("mono_class_from_name"))(image, ns, cls);
	void *m = klass ? ((fni)sym("mono_class_get_method_from_name"))(klass, method, argc) : NULL;
	if (!m)
		return -1;
	void *exception = NULL;
	((fninv)sym("mono_runtime_invoke"))(m, NULL, args, &exception);
	return exception ? -1 : 0;
}
