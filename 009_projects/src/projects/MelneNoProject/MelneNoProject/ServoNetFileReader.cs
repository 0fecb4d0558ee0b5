/*
 * Abstract reader of a servo network file, loaded at construction, returning its MLink
 * communication cycle and maximum retry count.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class ServoNetFileReader : ConfigFileAccessor
    {
        public
        ServoNetFileReader(string fileName)
            :
            base(fileName, false)
        {
        }

        public abstract string ReadMLinkCommCycle();

        public abstract int ReadMaxRetries();
    }
}
