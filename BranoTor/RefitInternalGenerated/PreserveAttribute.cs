/*
 * Declares an internal attribute that can mark classes, structs, interfaces, enums, delegates,
 * constructors, methods, properties, fields and events; it only carries two boolean flags and has
 * no behavior.
 */
using System;

namespace RefitInternalGenerated
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Constructor |
        AttributeTargets.Delegate |
        AttributeTargets.Enum |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        // Fields
        public bool AllMembers;
        public bool Conditional;
    }
}
