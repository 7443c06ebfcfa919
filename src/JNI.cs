/*
 * Binds managed methods to the same-named exports of the native library "jni" through DllImport.
 * Classes and objects cross as IntPtr handles, and method IDs as int, so a caller passes the
 * handle and ID from one call into the next.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares the JNI entry points of the native jni library that the Android bridge calls.
/// </summary>
public class JNI
{
    /// <summary>
    /// The class handle returned here is what GetStaticMethodID, GetMethodID and
    /// CallStaticObjectMethod take as clazz.
    /// </summary>
    [DllImport("jni",EntryPoint="FindClass")]
    public static extern IntPtr FindClass(string name);
    [DllImport("jni",EntryPoint="GetStaticMethodID")]
    public static extern int GetStaticMethodID(IntPtr clazz, string name, string sig);
    [DllImport("jni",EntryPoint="GetMethodID")]
    public static extern int GetMethodID(IntPtr clazz, string name, string sig);
    [DllImport("jni",EntryPoint="CallStaticObjectMethod")]
    public static extern IntPtr CallStaticObjectMethod(IntPtr clazz, int methodID);
    /// <summary>
    /// In JNI a global reference stays valid across native calls until it is deleted, unlike a
    /// local one such as those that DeleteLocalRef frees.
    /// </summary>
    [DllImport("jni",EntryPoint="NewGlobalRef")]
    public static extern IntPtr NewGlobalRef(IntPtr obj);
    [DllImport("jni",EntryPoint="NewStringUTF")]
    public static extern IntPtr NewStringUTF(string bytes);
    [DllImport("jni",EntryPoint="DeleteLocalRef")]
    public static extern void DeleteLocalRef(IntPtr obj);
    [DllImport("jni",EntryPoint="CallVoidMethod")]
    public static extern void CallVoidMethod(IntPtr obj, int methodID, IntPtr arg);
}
