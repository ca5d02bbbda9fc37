using System;

namespace ElteLix.Framework
{
    /// <summary>
    /// Runs begin when created and end when disposed.
    /// </summary>
    public sealed class ObjectLifeTimer : IDisposable
    {
        private Action end;

        public ObjectLifeTimer(Action begin, Action end)
        {
            this.end = end;
            begin();
        }

        public void Dispose()
        {
            if (this.end != null)
                this.end();
            this.end = null;
        }
    }
}
