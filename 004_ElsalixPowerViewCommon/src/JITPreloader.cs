/*
 * Forces JIT compilation of the methods in a set of assemblies before they are first called. Load
 * walks each type of each assembly, keeps non-abstract classes, and prepares every method that
 * class declares itself, at any visibility, instance or static. LoadAsync runs the same walk on a
 * new lowest-priority thread.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Preloads all methods in the given <see cref="Assembly">Assemblies</see>, that is, runs the JIT compiler on them.
    /// Should be run on a low priority thread (if needed, at all).
    /// </summary>
    public class JITPreloader
    {
        private readonly IEnumerable<Assembly> _assemblies;
        private readonly ThreadStart _preloadDoneCallback;

        public JITPreloader(IEnumerable<Assembly> assemblies)
            : this(assemblies, NullCallback)
        { }
        public JITPreloader(IEnumerable<Assembly> assemblies, ThreadStart preloadDoneCallback)
        {
            _assemblies = assemblies;
            _preloadDoneCallback = preloadDoneCallback;
        }

        /// <summary>
        /// Preloads all methods in the given Assemblies
        /// </summary>
        public void LoadAsync()
        {
            new Thread(Load) { Priority = ThreadPriority.Lowest }.Start();
        }

        public void Load()
        {
            Log.WriteLine(this, "Load start");
            // Any exception, such as a type load failure from GetTypes, ends the whole walk; it is
            // logged and not rethrown, so the remaining assemblies are left unprepared.
            try
            {
                foreach (Assembly asm in _assemblies)
                {
                    foreach (Type t in asm.GetTypes())
                    {
                        if (!t.IsAbstract && t.IsClass)
                        {
                            foreach (MethodInfo mi in
                                t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance
                                | BindingFlags.Static | BindingFlags.DeclaredOnly))
                            {
                                // Generic methods cannot be prepared without type arguments, so
                                // they are skipped; the masked PinvokeImpl value is 0 when the
                                // method is not a P/Invoke stub.
                                if (!mi.ContainsGenericParameters && !mi.IsGenericMethod && !mi.IsGenericMethodDefinition
                                    && ((mi.Attributes & MethodAttributes.PinvokeImpl) <= 0))
                                {
                                    RuntimeHelpers.PrepareMethod(mi.MethodHandle);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteException(this, e);
            }
            finally
            {
                Log.WriteLine(this, "Load done");
            }
            // Placed after the finally, so the callback runs on the loading thread whether the
            // walk finished or failed; the one-argument constructor passes an empty callback.
            _preloadDoneCallback();
        }
        private static void NullCallback() { }
    }
}
