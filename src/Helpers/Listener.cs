/*
 * Null-guarded helpers for fields passed by ref. Create makes an instance only when the field is
 * null. Dispose disposes it and resets the field, so a later Create builds a new one.
 */
using System;

namespace Helpers
{
    public static class Listener
    {
        public static void Create<T>(ref T listener) where T : new()
        {
            if (listener == null)
            {
                listener = new T();
            }
        }

        public static void Dispose<T>(ref T listener) where T : IDisposable
        {
            if (listener != null)
            {
                listener.Dispose();
            }
            listener = default(T);
        }
    }
}
