/*
 * Builds the MultiprogVariable list for one direction, input or output, and one kind, analog or
 * digital, of a device's io blocks. GetVariableList walks the node's blocks and skips those that
 * don't match. For each block it keeps, it emits the explicitly mapped variable positions or, when
 * there are none, one generated variable per point. GetByteAndBitOffsets computes the offsets, and
 * the ~MODULE~ format helpers produce the generated names and descriptions. Analog blocks are
 * counted in order, so each one gets the next 8-byte slot.
 */
using Ixbeza.IEC61131.NetworkModel;
using System.Collections.Generic;
using ADELib;


namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //For building the list of multiprog variables to add to Master.
    //</summary>
    public static class MultiprogVariableFactory
    {
        public static List<MultiprogVariable> GetVariableList(DeviceNode deviceNode, AdeIoGroupAccessType type, bool analog)
        {
            int position;
            int byteOffSet;
            int bitOffSet;
            string variableName;
            string description;
            AdeIoGroupAccessType ioGroupType;

            List<MultiprogVariable> list = new List<MultiprogVariable>();
            IEnumerator<DeviceIoBlock> blockList = deviceNode.Io.GetIOBlocks();
            // Number of matching analog blocks already handled. GetByteAndBitOffsets places the
            // next analog block at analogCount * 8 bytes.
            int analogCount = 0;
            string variableType;
            string iecVariableType;

            while (blockList.MoveNext())
            {
                ioGroupType = blockList.Current.IsInput ? AdeIoGroupAccessType.adeIgatInput : AdeIoGroupAccessType.adeIgatOutput;
                // Blocks in the other direction, or of the other analog or digital kind, are
                // skipped and do not advance analogCount.
                if (ioGroupType != type || analog != blockList.Current.IoDescription.Analog)
                {
                    continue;
                }

                // Analog points become LREAL with address letter "L", and digital points become
                // BOOL with "X".
                variableType = (blockList.Current.IoDescription.Analog) ? "LREAL" : "BOOL";
                iecVariableType = (variableType == "LREAL") ? "L" : "X";
                
                //Need bytes per block here for analog input device
                int blockSize = 0;
                // The part's block size is divided by 8 with integer division, so 16 gives 2 and
                // any remainder is dropped.
                if (ioGroupType == AdeIoGroupAccessType.adeIgatInput)
                {
                    blockSize = deviceNode.NodePart.Io.InBlockSize / 8;
                }

                if (ioGroupType == AdeIoGroupAccessType.adeIgatOutput)
                {
                    blockSize = deviceNode.NodePart.Io.OutBlockSize / 8;
                }

                //These are mapped out explicitly in the device builder
                if (blockList.Current.IoDescription.VariablePositionEnumerator != null)
                {
                    IEnumerator<VariablePosition> variablePositionEnumerator = blockList.Current.IoDescription.VariablePositionEnumerator;

                    if (variablePositionEnumerator != null)
                    {
                        while (variablePositionEnumerator.MoveNext())
                        {
                            position = variablePositionEnumerator.Current.Position;
                            variableName = variablePositionEnumerator.Current.Name;
                            description = variablePositionEnumerator.Current.Description;
                            // Mapped variables use their own Position, not a loop counter, to
                            // compute offsets.
                            GetByteAndBitOffsets(blockList.Current.IoDescription, analogCount, position, out byteOffSet, out bitOffSet, blockSize);
                            list.Add(new MultiprogVariable(variableName, variableType, ioGroupType.ToString(), byteOffSet, bitOffSet, iecVariableType, description));
                        }
                    }
                }
                //These have no user placed variable mappings
                else
                {
                    // Without a mapping, one variable is generated for each point, numbered from 0
                    // to NumberOfPoints - 1.
                    for (int i = 0; i < blockList.Current.IoDescription.NumberOfPoints; i++)
                    {
                        // Digital names are numbered by point, while analog names use the block
                        // Id.
                        int index = GetVarIndex(blockList.Current, i);
                        variableName = GetModuleVariableName(blockList.Current.IoDescription, index);
                        description = GetModuleVariableDescription(blockList.Current.IoDescription, index);
                        GetByteAndBitOffsets(blockList.Current.IoDescription, analogCount, i, out byteOffSet, out bitOffSet, blockSize);
                        list.Add(new MultiprogVariable(variableName, variableType, ioGroupType.ToString(), byteOffSet, bitOffSet, iecVariableType, description));
                    }
                }
                // The count goes up only after the block is processed, so the first analog block
                // gets byte offset 0, the second gets 8, and so on.
                if (blockList.Current.IoDescription.Analog)
                {
                    analogCount++;
                }
            }

            return list;
        }

        private static int GetVarIndex(DeviceIoBlock block, int position)
        {            
            return block.IoDescription.Analog ? (int)block.Id : position;
        }

        /// <summary>
        /// Analog blocks ignore position and bytesPerBlock and take 8 bytes each, so blockCount 2
        /// gives byte 16, bit 0. Digital points are packed 8 per byte from the block's WordIndex
        /// start: with bytesPerBlock 2, WordIndex 3 and position 10, this gives byte 2*3+1 = 7, bit
        /// 2.
        /// </summary>
        private static void GetByteAndBitOffsets(IPartIoBlock ioBlock, int blockCount, int position, out int byteOffset, out int bitOffset, int bytesPerBlock)
        {
            if (ioBlock.Analog)
            {
                byteOffset = blockCount * 8;
                bitOffset = 0;
                return;
            }
            byteOffset = bytesPerBlock * ioBlock.WordIndex + position / 8;            
            bitOffset = position % 8;
        }

        private static string GetModuleVariableName(IPartIoBlock ioBlock, int index)
        {
            return string.Format("~MODULE~_{0}{1}_{2:d2}", ioBlock.Analog ? "A" : "D", ioBlock.Input ? "I" : "O", ioBlock.Analog ? index : ioBlock.WordIndex * ioBlock.NumberOfPoints + index);
        }

        /// <summary>
        /// Uses the same numbering as the generated name, giving for example "Digital Input #11".
        /// </summary>
        private static string GetModuleVariableDescription(IPartIoBlock ioBlock, int index)
        {
            return string.Format("{0} {1} #{2}", ioBlock.Analog ? "Analog" : "Digital", ioBlock.Input ? "Input" : "Output", ioBlock.Analog ? index : ioBlock.WordIndex * ioBlock.NumberOfPoints + index);
        }
    }
}
