/*
 * Provides one shared trace source that records unexpected exceptions and the loaded modules.
 */
using System.Diagnostics;


namespace ExceptionHandling
{

    internal class Tracing
    {
        /// <summary>
        /// SourceLevels.All lets the Information-level events used for exception reports through.
        /// </summary>
        internal static TraceSource AdeException = new TraceSource("Ade.Exception", SourceLevels.All);
    }
}
