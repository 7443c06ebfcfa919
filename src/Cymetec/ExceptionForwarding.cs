/*
 * Captures unhandled exceptions and Unity log entries of type Exception or Assert, and sends each
 * one to the bridge's SendErrorString as a JSON object with Error and Stack strings. Init hooks
 * both sources once, and later calls return early. The AppDomain path joins the exception's
 * ToString and its Message into the error text. The log path passes Unity's message and stack on
 * as they are.
 */
using UnityEngine;
using System;

namespace Cymetec
{
	
/// <summary>
/// ErrorContainer - exception details. Will be serialized and sent via ForwardError.
/// </summary>
public class ErrorContainer
{
	// Stack trace.
	public string Stack;
	// Exception Message
	public string Error;
	
	/// <summary>
	/// Starts both fields as empty strings, so a container built this way serializes without nulls.
	/// </summary>
	public ErrorContainer()
	{
		Stack = string.Empty;
		Error = string.Empty;
	}
	
	public ErrorContainer(string error, string stack)
	{
		Stack = stack;
		Error = error;
	}
}

public class ExceptionForwarding
{
    private static bool _initialized = false;
	
    public static void Init()
    {
        // Stops the callbacks from being subscribed twice, which would forward each error twice.
        if (_initialized)
        {
            return;
        }
		
        // register to the exception-handling chain
        AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionCallback;		
		
        // register the Unity debugging
        Application.RegisterLogCallback(LogCallback);
        _initialized = true;
		
        Console.WriteLine("exception handling enabled");
    }

    // Callback for handling uncaught exceptions
    private static void UnhandledExceptionCallback(object sender, UnhandledExceptionEventArgs args)
    {
        if (args == null)
        {
            return;
        }
		
        if (args.ExceptionObject == null)
        {
            return;
        }
		
        Console.WriteLine("unhandled exception (unhandled)");

		// A failure while building or sending the report is swallowed, so a failed report does not
		// throw out of the handler.
		try {
			// Collect exception information.
	        Exception e = (Exception)args.ExceptionObject;
	        string errorText = e.ToString();
	        string errorMessage = e.Message;
	        string callStack = e.StackTrace;
			
			ForwardError(errorText + "\n" + errorMessage, callStack);
		}
		catch {}
    }

    // Unity log callback
    private static void LogCallback(string message, string stack, LogType type)
    {
        // only handle Exception and Assert
        if (type != LogType.Exception && type != LogType.Assert)
        {
            return;
        }
		
        Console.WriteLine("unhandled exception (log)");
		
        ForwardError(message, stack);		
    }

    private static void ForwardError(string error, string stack)
    {
		ErrorContainer ec = new ErrorContainer(error, stack);
        // JsonWriter turns the container's public Stack and Error fields into the JSON string the
        // bridge receives.
        string jsonerr = JsonFx.Json.JsonWriter.Serialize(ec);
		Bridge.SharedImplementation().SendErrorString(jsonerr);
    }
}

}
