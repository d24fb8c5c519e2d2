// Stand-in for ILRuntime (ILRuntime.Runtime): the runtime type of an object, which outside the hot-update runtime is its CLR type.
using System;

namespace ILRuntime.Runtime
{
    public static class TypeExtensions
    {
        public static Type GetActualType(this object obj)
        {
            return obj.GetType();
        }
    }
}
