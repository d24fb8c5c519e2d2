// Stand-in for the JetBrains code annotation [PublicAPI]: marks code used from outside the assembly; it has no behaviour.
using System;

[AttributeUsage(AttributeTargets.All, Inherited = false)]
public sealed class PublicAPIAttribute : Attribute
{
}
