// Stand-in for BitStrap (BitStrap): its inspector attributes, as markers, and the Each() walk over a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BitStrap
{
    public sealed class HelpBoxAttribute : PropertyAttribute
    {
        public enum MessageType
        {
            None,
            Info,
            Warning,
            Error,
        }

        public HelpBoxAttribute(string _message, MessageType _type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
    }

    public sealed class ReadOnlyAttribute : PropertyAttribute
    {
    }

    public static class IterationExtensions
    {
        public static IEnumerable<T> Each<T>(this List<T> _list)
        {
            return _list;
        }
    }
}
