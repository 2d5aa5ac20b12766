/*
 * Carries the fields of one log entry as settable properties with no logic of its own.
 */
using System;

namespace AlphaEntryLogViewer
{
    class LogItem
    {
        public long id { get; set; }
        public string action { get; set; }
        public string data { get; set; }
        public string resident { get; set; }
        public string entryName { get; set; }
        public DateTime aDateTime { get; set; }
        public string imageKey { get; set; }
    }
}
