/*
 * Every write goes under one lock shared by Init, UnInit and Write, so lines from several threads
 * never interleave and the shared writer is never disposed while a line is being written. When
 * Init failed or was never called, Write opens the file for each line instead, and every file
 * error is swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace TosUILibrary.Helper
{
    /// <summary>
    /// Appends time-stamped lines to &lt;process name&gt;.log in the user's temp folder. Init keeps the file
    /// open until UnInit; without it each Write opens and closes the file. Logging never throws.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object sync = new object();
        private static readonly string logPath = Path.Combine(Path.GetTempPath(), Process.GetCurrentProcess().ProcessName + ".log");
        private static StreamWriter writer;

        /// <summary>
        /// A second call keeps the writer that is already open.
        /// </summary>
        public static void Init()
        {
            lock (sync)
            {
                try
                {
                    if (writer == null)
                    {
                        // FileShare.ReadWrite lets the per-line path and other readers open the
                        // same file while this writer holds it; AutoFlush puts each line on disk
                        // at once.
                        writer = new StreamWriter(new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                        writer.AutoFlush = true;
                    }
                }
                catch (Exception)
                {
                    // On failure the writer stays null, so Write falls back to the per-line path.
                    writer = null;
                }
            }
        }

        public static void UnInit()
        {
            lock (sync)
            {
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
            }
        }

        public static void Write(string message)
        {
            // The line is built before taking the lock, so its time stamp is the moment of the
            // call, not the moment the lock was won.
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + Environment.CurrentManagedThreadId + "] " + message;
            lock (sync)
            {
                try
                {
                    if (writer != null)
                    {
                        writer.WriteLine(line);
                    }
                    else
                    {
                        using (StreamWriter once = new StreamWriter(new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
                        {
                            once.WriteLine(line);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Writes the message behind the calling method's type and name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteWithMethod(string message)
        {
            // NoInlining keeps this method's own frame on the stack, so frame 1 is the method that
            // called it.
            System.Reflection.MethodBase caller = new StackFrame(1).GetMethod();
            Write(caller.DeclaringType.Name + "." + caller.Name + ": " + message);
        }

        public static void WriteException(Exception ex)
        {
            Write(ex.ToString());
        }

        public static void WriteException(Exception ex, string message)
        {
            Write(message + " " + ex);
        }
    }
}
