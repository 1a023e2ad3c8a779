/* Calls into the Mono runtime that runs the program, for the stand-ins that must reach managed
   code: a managed method is looked up by name and invoked on the calling thread. A thread of the
   stand-ins' own enters the runtime only for the call, so the collector does not wait for it; such
   threads end when they have nothing to do, so the runtime does not wait for them at exit. */
#ifndef HOST_H
#define HOST_H
int host_invoke(const char *assembly, const char *ns, const char *cls, const char *method, int argc, void **args);
/* Marks the calling thread as one of the stand-ins' own, not known to the runtime. */
void host_own_thread(void);
/* Enters the runtime from a thread of the stand-ins' own, for a call into managed code, and
   leaves it; on other threads they do nothing. */
void *host_enter(void);
void host_leave(void *cookie);
/* Whether the calling thread is the runtime's finalizer thread (Mono names it "Finalizer"), where
   an object that was never disposed is closed late, after its callback may have gone. */
int host_finalizing(void);
#endif
