/*
 * Reuses StringBuilder instances through a static stack. Get pops one or makes a new one, Append
 * and AppendFormat chain on it, and Dispose empties it and pushes it back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Miraren
{
    /// <summary>
    /// A pooled StringBuilder: Get one in a using block; Dispose clears it and gives it back.
    /// </summary>
    public sealed class StringBuild : IDisposable
    {
        static readonly Stack<StringBuild> pool = new Stack<StringBuild>();

        readonly StringBuilder builder = new StringBuilder();

        StringBuild()
        {
        }

        public static StringBuild Get()
        {
            return pool.Count > 0 ? pool.Pop() : new StringBuild();
        }

        public StringBuild Append(object value)
        {
            builder.Append(value);
            return this;
        }

        public StringBuild AppendFormat(string format, params object[] args)
        {
            builder.AppendFormat(format, args);
            return this;
        }

        public override string ToString()
        {
            return builder.ToString();
        }

        /// <summary>
        /// The builder is cleared before it is pushed, so read the text with ToString before
        /// disposing. After Dispose the instance belongs to the pool and a later Get may hand it to
        /// other code, so keep no reference to it.
        /// </summary>
        public void Dispose()
        {
            builder.Clear();
            pool.Push(this);
        }
    }
}
