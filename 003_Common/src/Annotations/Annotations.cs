/*
 * Declares three marker attributes with no members, two for methods and one for parameters, tied
 * to Razor writing helpers by name.
 */
using System;

namespace Common.Annotations
{
    // Razor helpers attributes

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
    }
}
