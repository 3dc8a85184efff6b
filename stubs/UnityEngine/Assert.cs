// Stand-in for the Unity engine, written from what src/ calls: UnityEngine.Assertions.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }

    // A failure throws when raiseExceptions is set, else it is logged as an error.
    public static class Assert
    {
        public static bool raiseExceptions;

        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) Fail("Value was False", message);
        }
        public static void IsFalse(bool condition, string message = null)
        {
            if (condition) Fail("Value was True", message);
        }
        public static void IsNotNull(object value, string message = null)
        {
            if (value == null || value is Object o && !o) Fail("Value was Null", message);
        }
        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
                Fail("Values are not equal. Expected: " + expected + " == " + actual, message);
        }

        static void Fail(string what, string message)
        {
            var text = "Assertion failed. " + what + (message == null ? "" : ": " + message);
            if (raiseExceptions) throw new AssertionException(text);
            // Unity logs failed assertions with Debug.LogAssertion and compiles the checks out
            // without UNITY_ASSERTIONS. This stub logs them with LogError and always runs the
            // checks.
            Debug.LogError(text);
        }
    }
}
