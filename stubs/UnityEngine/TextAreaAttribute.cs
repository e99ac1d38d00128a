// Stand-in for UnityEngine.TextAreaAttribute: an inspector hint, nothing more.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
    }
}
