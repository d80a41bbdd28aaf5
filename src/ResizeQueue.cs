/*
 * Runs image resize jobs on background threads, one at a time. Each addResizeJob call starts a new
 * thread that waits on a single-slot semaphore and then resizes the file with the shared Resizer.
 * When the resize succeeds, the thread records the ticket's follow-up program in ToRun. Shared
 * state lives in static fields that are created the first time Instance is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime;


namespace Dropresize
{
    public sealed class ResizeQueue
    {
        /* ============================ */
        // Singleton creation. With multi-threading consideration.
        // Refer to: http://msdn.microsoft.com/en-us/library/ms998558.aspx

        private static object syncRoot = new Object();

        private static volatile ResizeQueue instance = null;

        private ResizeQueue()
        {
        }

        public static ResizeQueue Instance
        {
            get {

                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            // The static helpers are built here, before instance is published, so
                            // any caller holding an instance finds them ready.
                            resizer = new Resizer();
                            resizeTickets = new ArrayList();
                            // An initial and maximum count of one lets only one resize run at a
                            // time.
                            semaphore = new Semaphore(1, 1);
                            toRun = new Dictionary<string, string>();
                            instance = new ResizeQueue();
                        }
                    }
                }

                return instance;
            }
        }
        
        /* ----------------------------- */

        /* ============================ */
        // Class fields and properties...

        private static object resizeJobLock = new Object();

        private static Resizer resizer = null;            

        private static Semaphore semaphore = null;

        /// <summary>
        /// Counts threads that have started, including those still waiting on the semaphore. It is
        /// changed only through Interlocked.
        /// </summary>
        private static int threadCount = 0;
        public int ItemsInProcess
        {
            get { return threadCount; }
        }

        private static volatile ArrayList resizeTickets = null;

        /// <summary>
        /// Maps a program path to its parameters. Because the path is the key, each program is
        /// listed once, and the parameters from the first successful ticket are kept.
        /// </summary>
        private static Dictionary<string, string> toRun = null; 

        public Dictionary<string, string> ToRun
        {
            get { return toRun; }
            set { toRun = value; }

        }
        /* ----------------------------- */

        public void addResizeJob(ResizeTicket ticket)
        {
            lock (resizeJobLock)
            {
                ThreadStart ts = delegate
                {
                    // Incremented before waiting, so ItemsInProcess includes queued jobs and not
                    // only the one being resized.
                    Interlocked.Increment(ref threadCount);
                    semaphore.WaitOne();
                    bool resized = resizer.resize(ticket.FilePath, ticket.ResizeSettings);
                    // Runs while the semaphore is held, so only one of these threads touches ToRun
                    // at a time.
                    if (resized && ticket.ResizeSettings.RunExe
                        && !ToRun.ContainsKey(ticket.ResizeSettings.ExePath))
                    {
                        ToRun.Add(ticket.ResizeSettings.ExePath, ticket.ResizeSettings.ExeParams);
                    }
                    semaphore.Release();
                    Interlocked.Decrement(ref threadCount);
                };
                Thread thread = new Thread(ts);
                thread.Start();
            }
        }

    }
}
