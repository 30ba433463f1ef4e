// Stand-in for the logger of the outside library Sytazo.IO, which this repository does not have:
// it writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Sytazo.IO
{
    public static class Log
    {
        public static void Error(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }
}
