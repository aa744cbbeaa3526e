using System.Diagnostics;
using System.Text;

namespace Tests
{
    /// <summary>
    /// What the program writes to its trace journal (in the shell, Shell.log) while the test listens.
    /// </summary>
    internal sealed class TraceJournal : TraceListener
    {
        private readonly StringBuilder text = new StringBuilder();

        public TraceJournal()
        {
            Trace.Listeners.Add(this);
        }

        public string Text
        {
            get { lock (text) return text.ToString(); }
        }

        public override void Write(string message)
        {
            lock (text) text.Append(message);
        }

        public override void WriteLine(string message)
        {
            lock (text) text.AppendLine(message);
        }

        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }
}
