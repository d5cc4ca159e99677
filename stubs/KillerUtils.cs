// Stand-in for the host's utility library (KillerUtils), which can't be had here: the helper that
// writes user-experience events. ETW is not on this machine, so each event goes through the
// EventSource and as a line to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Diagnostics.Tracing;

namespace KillerUtils
{
    public class ETW_EventSourceUserExperienceDataHelper
    {
        private EventSource _eventSource;
        private string _version;

        public ETW_EventSourceUserExperienceDataHelper(EventSource eventSource, string version)
        {
            _eventSource = eventSource;
            _version = version;
        }

        public void WriteUserExperienceEvent(Enum ev, Enum qualifier, Enum sourceLocation, string value)
        {
            _eventSource.Write(ev.ToString(), new { Qualifier = qualifier.ToString(), SourceLocation = sourceLocation.ToString(), Value = value, Version = _version });
            Trace.WriteLine(_eventSource.Name + " " + _version + ": " + ev + " " + qualifier + " " + sourceLocation + " " + value);
        }
    }
}
