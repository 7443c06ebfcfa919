/*
 * Stands in for the device side of the bridge's native calls, which the game reaches through
 * DllImport: Android's "jni" library (the JavaVM and JNI entry points, with the host app's Java
 * class com/tornevik/bridge/JavaBridge behind them) and the functions that iOS's host app links
 * into the player ("__Internal": _sendScriptString, _sendErrorString).
 * The host app's part is only to take what the game hands over: each string sent to it is kept,
 * in order, until the host side takes it with native_take_script or native_take_error.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define JNI_OK 0

#define BRIDGE_CLASS_NAME "com/tornevik/bridge/JavaBridge"

/* Handles of the one Java class and its one shared instance; method ids count from 1. */
enum { BRIDGE_CLASS = 1, BRIDGE_INSTANCE = 2 };
enum { METHOD_GET_SHARED_BRIDGE = 1, METHOD_SEND_SCRIPT_STRING = 2 };

typedef struct Queue
{
	char **items;
	int count;
	int capacity;
} Queue;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Queue scripts;
static Queue errors;
/* Java strings made and not yet deleted: the local references the game holds. */
static int local_refs;

static void queue_push(Queue *queue, const char *s)
{
	pthread_mutex_lock(&lock);
	if (queue->count == queue->capacity)
	{
		queue->capacity = queue->capacity ? queue->capacity * 2 : 16;
		queue->items = realloc(queue->items, queue->capacity * sizeof(char *));
	}
	queue->items[queue->count++] = strdup(s ? s : "");
	pthread_mutex_unlock(&lock);
}

/* The oldest string, or NULL; the caller owns (frees) it. */
static char *queue_take(Queue *queue)
{
	char *s = NULL;
	pthread_mutex_lock(&lock);
	if (queue->count > 0)
	{
		s = queue->items[0];
		memmove(queue->items, queue->items + 1, (queue->count - 1) * sizeof(char *));
		queue->count--;
	}
	pthread_mutex_unlock(&lock);
	return s;
}

/* JavaVM */

int AttachCurrentThread(void)
{
	return JNI_OK;
}

/* JNI */

intptr_t FindClass(const char *name)
{
	return (name && strcmp(name, BRIDGE_CLASS_NAME) == 0) ? BRIDGE_CLASS : 0;
}

int GetStaticMethodID(intptr_t clazz, const char *name, const char *sig)
{
	if (clazz == BRIDGE_CLASS && strcmp(name, "getSharedBridge") == 0
		&& strcmp(sig, "()L" BRIDGE_CLASS_NAME ";") == 0)
		return METHOD_GET_SHARED_BRIDGE;
	return 0;
}

int GetMethodID(intptr_t clazz, const char *name, const char *sig)
{
	if (clazz == BRIDGE_CLASS && strcmp(name, "sendScriptString") == 0
		&& strcmp(sig, "(Ljava/lang/String;)V") == 0)
		return METHOD_SEND_SCRIPT_STRING;
	return 0;
}

intptr_t CallStaticObjectMethod(intptr_t clazz, int methodID)
{
	return (clazz == BRIDGE_CLASS && methodID == METHOD_GET_SHARED_BRIDGE) ? BRIDGE_INSTANCE : 0;
}

intptr_t NewGlobalRef(intptr_t obj)
{
	return obj;
}

/* A Java string is a copy of the bytes, held by a local reference until DeleteLocalRef. */
intptr_t NewStringUTF(const char *bytes)
{
	pthread_mutex_lock(&lock);
	local_refs++;
	pthread_mutex_unlock(&lock);
	return (intptr_t)strdup(bytes ? bytes : "");
}

void DeleteLocalRef(intptr_t obj)
{
	if (obj == 0 || obj == BRIDGE_CLASS || obj == BRIDGE_INSTANCE)
		return;
	free((char *)obj);
	pthread_mutex_lock(&lock);
	local_refs--;
	pthread_mutex_unlock(&lock);
}

void CallVoidMethod(intptr_t obj, int methodID, intptr_t arg)
{
	if (obj == BRIDGE_INSTANCE && methodID == METHOD_SEND_SCRIPT_STRING && arg != 0)
	{
		queue_push(&scripts, (const char *)arg);
	}
}

/* iOS */

void _sendScriptString(const char *s)
{
	queue_push(&scripts, s);
}

void _sendErrorString(const char *s)
{
	queue_push(&errors, s);
}

/* The host side: what the game sent, oldest first, each once; NULL when nothing is left. */

char *native_take_script(void)
{
	return queue_take(&scripts);
}

char *native_take_error(void)
{
	return queue_take(&errors);
}

/* How many Java strings the game still holds a local reference to. */
int native_local_refs(void)
{
	return local_refs;
}
