/*
 * Sends exceptions to telemetry without holding up the caller. Each overload first stops in an
 * attached debugger, then queues ServiceBusiness.HandleException on the thread pool and returns at
 * once. The two exception overloads do nothing when handled is true, while the string overload
 * always reports, wrapping its message in a new Exception.
 */
using TelsaLor.Client.BusinessLayer.Service;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace TelsaLor.Client.BusinessLayer
{
    public static class BllException
    {
        public static void LogException(AggregateException aggregateException, bool handled = false)
        {
            if (!handled)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                // The task is not awaited, so an error raised while sending telemetry stays on
                // that task and never reaches the caller.
                Task.Run(() => ServiceBusiness.HandleException(aggregateException));
            }
        }

        public static void LogException(Exception exception, bool handled = false)
        {
            if(!handled)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                Task.Run(() => ServiceBusiness.HandleException(exception));
            }
        }

        public static void LogException(string message)
        {
            if (Debugger.IsAttached)
                Debugger.Break();

            Task.Run(() => ServiceBusiness.HandleException(new Exception(message)));
        }
    }
}
