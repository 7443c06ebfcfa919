/*
 * Declares five native entry points, bound by name in the library named jni, each returning the
 * native int result as is.
 */
using System.Runtime.InteropServices;

public class JavaVM
{
    [DllImport("jni",EntryPoint="DestroyJavaVM")]
    public static extern int DestroyJavaVM();
    [DllImport("jni",EntryPoint="AttachCurrentThread")]
    public static extern int AttachCurrentThread();
    [DllImport("jni",EntryPoint="DetachCurrentThread")]
    public static extern int DetachCurrentThread();
    [DllImport("jni",EntryPoint="GetEnv")]
    public static extern int GetEnv(int version);
    [DllImport("jni",EntryPoint="AttachCurrentThreadAsDaemon")]
    public static extern int AttachCurrentThreadAsDaemon();
}
