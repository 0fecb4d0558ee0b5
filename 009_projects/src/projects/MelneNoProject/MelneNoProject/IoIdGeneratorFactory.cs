/*
 * Builds an IoIdGenerator whose counter for each analog/input combination is one past the highest
 * id that kind of entry already uses in configList, or 1 when there is none.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public static class IoIdGeneratorFactory
    {
        public static IoIdGenerator GetIoIdGenerator(List<IoData> configList)
        {
            Dictionary<IoIdGenerator.IoHashKey, ulong> dict = new Dictionary<IoIdGenerator.IoHashKey, ulong>();

            dict.Add(new IoIdGenerator.IoHashKey(true, true), 1);
            dict.Add(new IoIdGenerator.IoHashKey(true, false), 1);
            dict.Add(new IoIdGenerator.IoHashKey(false, true), 1);
            dict.Add(new IoIdGenerator.IoHashKey(false, false), 1);

            IoIdGenerator.IoHashKey key = new IoIdGenerator.IoHashKey(true, true);
            foreach (IoData io in configList)
            {
                key.Analog = io.Analog;
                key.Input = io.Input;
                // E.g. digital inputs with ids 3 and 7 leave that counter at 8.
                if (dict[key] <= io.Id)
                {
                    dict[key] = io.Id + 1;
                }
            }
            return new IoIdGenerator(dict);
        }
    }
}
