/*
 * Names of the three EtherNet/IP assembly kinds: input, output and config.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
    internal static class EipAssemblyNames
    {
        internal const string Input = "Input";
        internal const string Output = "Output";
        internal const string Config = "Config";
    }
}
