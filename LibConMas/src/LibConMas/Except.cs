/*
 * Guard helpers that test a condition, nullness or zero and, when the expected state does not
 * hold, build an exception of a caller-chosen type through reflection and throw it. MakeMessage
 * joins a message and exception text for display. Every guard follows the same steps: decide,
 * build a constructor argument list from the optional format and args, then let
 * Activator.CreateInstance pick the matching constructor. No state is kept, so the methods may be
 * called in any order.
 */
using System;
using System.Linq;

namespace LibConMas
{
    /// <summary>
    /// EXE¼°ÀÑLibConMas.dll —p—áŠOƒNƒ‰ƒX B
    /// </summary>
    public class Except
    {
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private Except()
        {
        }

        //---------------------------
        // » public method
        //---------------------------

        /// <summary>
        /// ŽëŒ»‚µ‚½—áŠO‚ðŠg‰B•b
        /// </summary>
        /// <param name="message">ŒŸoƒƒbƒZ[ƒW</param>
        /// <param name="exceptionMessage">—áŠO</param>
        /// <returns>ŒŸoƒƒbƒZ[ƒW</returns>
        public static string MakeMessage(string message, string exceptionMessage)
        {
            // Puts the detail on its own line in parentheses, e.g. "Save failed" and "disk full"
            // give "Save failed", a newline, then "(disk full)".
            return string.Format("{0}{1}({2})", message, Environment.NewLine, exceptionMessage);
        }

        /// <summary>
        /// ŽëŒ»‚µ‚½—áŠO‚ðŠg‰B•b
        /// </summary>
        /// <param name="message">ŒŸoƒƒbƒZ[ƒW</param>
        /// <param name="exception">—áŠO</param>
        /// <returns>ŒŸoƒƒbƒZ[ƒW</returns>
        public static string MakeMessage(string message, Exception exception)
        {
            // Same layout using exception.Message; a null exception raises NullReferenceException
            // here before any formatting.
            return string.Format("{0}{1}({2})", message, Environment.NewLine, exception.Message);
        }


        /// <summary>
        /// True ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void True(bool value, Type exceptionT, string format = null, params object[] args)
        {
            // ¨ true œA³íA—áŠOTypent
            if(!value)
            {
                // The argument list decides the constructor: one string selects a (string message)
                // constructor, and an empty array selects the parameterless one; if exceptionT has
                // neither, Activator throws MissingMethodException instead of the intended
                // exception.
                object[] InitParam = null;
                if(null != format)
                {
                    // Format is applied only when args were passed, e.g. "Id {0} missing" with 5
                    // gives "Id 5 missing"; with no args the text is used as is, so braces in it
                    // are not parsed.
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                // The cast fails with InvalidCastException when exceptionT does not derive from
                // Exception.
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }
        /// <summary>
        /// False ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void False(bool value, Type exceptionT, string format = null, params object[] args)
        {
            // ¨ false œA³íA—áŠOTypent
            if(value)
            {
                // Mirror of True: the exception is built only when value is true, with the same
                // constructor choice.
                object[] InitParam = null;
                if(null != format)
                {
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }

        /// <summary>
        /// Null ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void Null(object value, Type exceptionT, string format = null, params object[] args)
        {
            // ¨ Null œA³íA—áŠOTypent
            if(null != value)
            {
                // Passes only when value is null; any non-null value triggers the throw, built the
                // same way as in True.
                object[] InitParam = null;
                if(null != format)
                {
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }
        /// <summary>
        /// Not Null ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void NotNull(object value, Type exceptionT, string format = null, params object[] args)
        {
            // ¨ Not Null œA³íA—áŠOTypent
            if(null == value)
            {
                // Throws when value is null, the usual argument guard.
                object[] InitParam = null;
                if(null != format)
                {
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }

        /// <summary>
        /// Zero ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void Zero<TValue>(TValue value, Type exceptionT, string format = null, params string[] args)
            where TValue : IEquatable<Int32>
        {
            // ¨ Zero œA³íA—áŠOTypent
            if(!value.Equals(0))
            {
                // Reached when value differs from 0; Equals(0) resolves to IEquatable<int>.Equals,
                // so for an int 7 the check fails and the exception is built.
                object[] InitParam = null;
                if(null != format)
                {
                    // Here args are strings rather than objects, so placeholders receive text
                    // only.
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }

        /// <summary>
        /// Not Zero ”»’è
        /// </summary>
        /// <param name="value">”»’èso—Í</param>
        /// <param name="exceptionT">—áŠOType</param>
        /// <param name="format">ƒƒbƒZ[ƒW</param>
        public static void NotZero<TValue>(TValue value, Type exceptionT, string format = null, params string[] args)
            where TValue : IEquatable<Int32>
        {
            // ¨ Not Zero œA³íA—áŠOTypent
            if(value.Equals(0))
            {
                // Reached when value equals 0, so for an int 0 the exception is built and for 3
                // the call returns.
                object[] InitParam = null;
                if(null != format)
                {
                    InitParam = new object[] { args.Any() ? string.Format(format, args) : format };
                }
                else
                {
                    InitParam = new object[] { };
                }
                throw (Exception)Activator.CreateInstance(exceptionT, InitParam);
            }
        }

    }
}
