/*
 * Collects disposables so that one Dispose call releases them all, last added first. One lock
 * guards both the list and the disposed flag. After disposal, anything added is disposed at once
 * instead of being stored. Exceptions from each item's Dispose are swallowed, so one failing item
 * cannot stop the rest.
 */
using System;
using System.Collections.Generic;

namespace EnChart.Core.Shared.Util
{
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> _disposables = new();
        private readonly object _lock = new();
        private bool _disposed;

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _disposables.Count;
                }
            }
        }

        public bool IsDisposed
        {
            get
            {
                lock (_lock)
                {
                    return _disposed;
                }
            }
        }

        public CompositeDisposable Add(IDisposable disposable)
        {
            // Null is ignored and this is still returned, so chained calls keep working.
            if (disposable is null)
            {
                return this;
            }

            lock (_lock)
            {
                // Disposing late arrivals here keeps them from being held in a list that will
                // never be disposed again.
                if (_disposed)
                {
                    SafeDispose(disposable);
                    return this;
                }

                _disposables.Add(disposable);
            }

            return this;
        }

        public CompositeDisposable AddRange(params IDisposable[] disposables)
        {
            foreach (var disposable in disposables)
            {
                Add(disposable);
            }
            return this;
        }

        /// <summary>
        /// Removing does not dispose the item; false means it was not in the list.
        /// </summary>
        public bool Remove(IDisposable disposable)
        {
            lock (_lock)
            {
                return _disposables.Remove(disposable);
            }
        }

        public void Dispose()
        {
            List<IDisposable> toDispose;
            
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                // The list is copied and cleared under the lock, and the items are disposed after
                // the lock is released. Reversing the copy means that A, B, C added in that order
                // are disposed as C, B, A.
                toDispose = new List<IDisposable>(_disposables);
                toDispose.Reverse();
                _disposables.Clear();
            }

            foreach (var disposable in toDispose)
            {
                SafeDispose(disposable);
            }
        }

        static void SafeDispose(IDisposable disposable)
        {
            try
            {
                disposable.Dispose();
            }
            catch
            {
            }
        }
    }
}
