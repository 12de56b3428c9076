// Stand-in for Android.Runtime: the binding attributes and handle enum the code names.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}
