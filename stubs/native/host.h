/* Calls into the Mono runtime that runs the program, for the stand-ins that must reach managed
   code: a managed method is looked up by name and invoked on the calling thread, which is
   attached to the runtime first. */
#ifndef HOST_H
#define HOST_H
int host_invoke(const char *assembly, const char *ns, const char *cls, const char *method, int argc, void **args);
void host_detach(void);
#endif
