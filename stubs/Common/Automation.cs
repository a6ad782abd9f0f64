// Stand-in for the host program's framework, written from the project's callers: torneTec.Common.Automation.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Runs calls on the thread that created the invoker, through the synchronization context
    /// that thread had at construction.
    /// </summary>
    public class STAInvoker
    {
        /// <summary>A call that returns a value.</summary>
        public delegate T STACallWrapper<T>();

        /// <summary>A call with one argument that returns a value.</summary>
        public delegate TResult STACallWrapper<TResult, T1>(T1 arg);

        /// <summary>A call without arguments or result.</summary>
        public delegate void STACallWrapperVoid();

        /// <summary>A call with one argument and no result.</summary>
        public delegate void STACallWrapperVoid<T>(T arg);

        /// <summary>A call with two arguments and no result.</summary>
        public delegate void STACallWrapperVoid<T1, T2>(T1 a, T2 b);

        private readonly Thread m_Thread;
        private readonly SynchronizationContext m_Context;

        /// <summary>
        /// Captures the current thread and its synchronization context.
        /// </summary>
        public STAInvoker()
        {
            m_Thread = Thread.CurrentThread;
            m_Context = SynchronizationContext.Current;
        }

        /// <summary>
        /// True when a context was captured and the caller is on another thread than the creator.
        /// </summary>
        public bool InvokeRequired
        {
            get { return m_Context != null && Thread.CurrentThread != m_Thread; }
        }

        /// <summary>Runs <paramref name="call"/> on the creating thread.</summary>
        public void Call(STACallWrapperVoid call)
        {
            Run(() => { call(); return true; });
        }

        /// <summary>Runs <paramref name="call"/> on the creating thread and returns its result.</summary>
        public T Call<T>(STACallWrapper<T> call)
        {
            return Run(() => call());
        }

        /// <summary>Runs <paramref name="call"/> with <paramref name="arg"/> on the creating thread.</summary>
        public void Call<T>(STACallWrapperVoid<T> call, T arg)
        {
            Run(() => { call(arg); return true; });
        }

        /// <summary>Runs <paramref name="call"/> with <paramref name="arg"/> on the creating thread and returns its result.</summary>
        public TResult Call<TResult, T1>(STACallWrapper<TResult, T1> call, T1 arg)
        {
            return Run(() => call(arg));
        }

        /// <summary>Runs <paramref name="call"/> with both arguments on the creating thread.</summary>
        public void Call<T1, T2>(STACallWrapperVoid<T1, T2> call, T1 a, T2 b)
        {
            Run(() => { call(a, b); return true; });
        }

        /// <summary>
        /// Runs the function directly, or through the captured context's Send when required; an
        /// exception of the function is rethrown as the same object.
        /// </summary>
        private TResult Run<TResult>(Func<TResult> function)
        {
            if (!InvokeRequired)
            {
                return function();
            }
            TResult result = default(TResult);
            ExceptionDispatchInfo failure = null;
            m_Context.Send(state =>
            {
                try
                {
                    result = function();
                }
                catch (Exception ex)
                {
                    failure = ExceptionDispatchInfo.Capture(ex);
                }
            }, null);
            if (failure != null)
            {
                failure.Throw();
            }
            return result;
        }
    }

    /// <summary>
    /// Marks, for the current thread, that an automation call is running until disposed.
    /// </summary>
    public class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static int s_Depth;

        private bool m_Marked;

        /// <summary>
        /// Marks the current thread when <paramref name="set"/> is true.
        /// </summary>
        public AutomationFlag(bool set)
        {
            if (set)
            {
                s_Depth++;
                m_Marked = true;
            }
        }

        /// <summary>
        /// True while the current thread is inside an automation call.
        /// </summary>
        public static bool IsSet
        {
            get { return s_Depth > 0; }
        }

        /// <summary>
        /// Ends the mark made by this flag; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_Marked)
            {
                m_Marked = false;
                s_Depth--;
            }
        }
    }
}
