/*
 * Defines numeric codes for statistics user-experience events, their qualifiers and the page they
 * come from. It also provides one shared telemetry helper built on a private event source. Default
 * creates the helper on first use and returns the same object afterwards; its constructor passes
 * the event source and this assembly's version to the base helper.
 */
using KillerUtils;
using System.Diagnostics.Tracing;

namespace KillerNetworkManager_Statistics
{
    /// <summary>
    /// Helper class for UXDA data 
    /// </summary>
    public class UserExperienceData_Statistics
    {
        public enum Event
        {
            Start       = 1,   // A specific task has started.
            Exit        = 2,   // A specific task has ended.
            Select      = 3,   // Move cursor over a control (in general).
            Click       = 4,   // Left or right mouse click
            Execute     = 5
        }

        public enum EventQualifier
        {
            TopAppCategory = 1,
            NetworkCategory = 2,
        }
        public enum SourceLocation
        {
            None = -1,          // no page attached
            Statistics = 400,
        }
    }

    public class ETW_EventSourceUserExperienceData_Statistics : ETW_EventSourceUserExperienceDataHelper
    {
        /// <summary>
        /// The constructor is private, so instances come only from Default.
        /// </summary>
        private ETW_EventSourceUserExperienceData_Statistics() : base(_STATISTICS_ETW_EventSourceUserExperienceData, typeof(ETW_EventSourceUserExperienceData_Statistics).Assembly.GetName().Version.ToString())
        {
        }

        public static ETW_EventSourceUserExperienceData_Statistics Default 
        {
            get
            {
                if (_this == null)
                    _this = new ETW_EventSourceUserExperienceData_Statistics();
                return _this;
            }
        }

        /// <summary>
        /// The Name and Guid in the attribute identify this provider to event tracing sessions that
        /// listen for it.
        /// </summary>
        [EventSource(Name = "STATISTICS_ETW_EventSourceUserExperienceData", Guid = "{098C7A44-E92B-4398-9F96-67FA82F00FAA}")]
        private class STATISTICS_ETW_EventSourceUserExperienceData : EventSource
        {
        }
        /// <summary>
        /// Static fields are initialized before Default first builds the helper, so the event
        /// source already exists when the constructor reads it.
        /// </summary>
        private static STATISTICS_ETW_EventSourceUserExperienceData _STATISTICS_ETW_EventSourceUserExperienceData = new STATISTICS_ETW_EventSourceUserExperienceData();
        private static ETW_EventSourceUserExperienceData_Statistics _this = null;
    }

}
