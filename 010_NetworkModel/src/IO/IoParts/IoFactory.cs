using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// The IoFactory creates the part io of a device from the
    /// part io tables of the configuration database.
    /// </summary>
    class IoFactory
    {
        #region IoMethods
        //cached command used for getIo..
        private SqlCeCommand getIoByPartIoCommand_;
        //This is a cache for the of the io's
        private Dictionary<String, PartIo> ioHash_ = new Dictionary<String, PartIo>();

        /// <summary>
        /// Constructs the factory and prepares the io query
        /// </summary>
        /// <param name="connection">The database connection</param>
        public IoFactory(SqlCeConnection connection)
        {
            getIoByPartIoCommand_ = SetupGetIoByPartIoCommand(connection);
        }

        /// <summary>
        /// Builds the prepared command reading the io and io positions of a part
        /// </summary>
        /// <param name="dbConnection">The database connection</param>
        /// <returns>The prepared command</returns>
        private SqlCeCommand SetupGetIoByPartIoCommand(SqlCeConnection dbConnection)
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = dbConnection;
            // Rows are read by column ordinal, so the select order must stay. The left join still
            // returns one row with null position columns for a part without positions. The sort
            // keeps rows of the same direction and word index next to each other, which the
            // grouping below depends on.
            command.CommandText = @"SELECT PartIO.PartNum, 
                PartIO.DigitalInputs, PartIO.DigitalOutputs, 
                PartIO.AnalogInputs, PartIO.AnalogOutputs, 
                PartIO.InputsPerBlock, 
                PartIO.OutputsPerBlock, PartIOPosition.Position, 
                PartIOPosition.Input, PartIOPosition.WordIndex,
                PartIOPosition.VarName, PartIOPosition.VarDesc, 
                PartIO.ConfiguredInBlocks, PartIO.ConfiguredOutBlocks, PartIO.MapAllBits
                FROM PartIO 
                LEFT JOIN PartIOPosition ON PartIO.PartNum = PartIOPosition.PartNum 
                WHERE PartIO.PartNum = @partNum
                ORDER BY PartIOPosition.Input, PartIOPosition.WordIndex, 
                        PartIOPosition.Position;";
            command.CommandType = CommandType.Text;
            command.Parameters.Add(new SqlCeParameter("@partNum", SqlDbType.NVarChar, 50));
            command.Prepare();
            return command;
        }

        /// <summary>
        /// This method creates a part io associated with a device node
        /// </summary>
        /// <param name="partNumber">The part number</param>
        /// <returns>An IPartIo containing the IPartIoBlock</returns>
        public IPartIo GetIo(String partNumber)
        {
            if (getIoByPartIoCommand_ == null)
            {
                return null;
            }
            else if (ioHash_.ContainsKey(partNumber))
            {
                // Results are cached per exact part number, including parts with no rows, so later
                // calls return the same instance without querying again.
                return ioHash_[partNumber];
            }
            
            List<IPartIoBlock>  blockList = new List<IPartIoBlock>();

            getIoByPartIoCommand_.Parameters["@partNum"].Value = partNumber;
            SqlCeDataReader reader = getIoByPartIoCommand_.ExecuteReader();

            #region IO Parameters
                //bit position of the variable within its word
                Int32 inputPositioned = 0;
                //word index of the variable
                Int32 inputVariablePositioned = 0;
                //number of configured input blocks, these are status related
                Int32 additionalConfiguredInputBlocks = 0;
                //number of configured output blocks, these are status related
                Int32 additionalConfiguredOutputBlocks = 0;

                //looping variable, used to determine end of list
                bool isEof = false;
                //This boolean determines if we are mapping input bits or output bits
                bool mapInputDiscretes = false;
                //contains the variable name for a position 
                String varName = "";
                //contains the variable description for a position
                String varDesc = "";
                //This is a list of variables
                List<VariablePosition> variablePositions = new List<VariablePosition>();

                //this is a temporay variable indicating the previous word index
                Int32 previousWordIndex = 0;
                //is the last block input or output
                bool isCurrentBlockInput = false;
                //Analog input and output settings
                Int32 numberOfAnalogInputs = 0;
                Int32 numberOfAnalogOutputs = 0;

                bool mapAllBits = false;
            #endregion

            #region Read Rows
            // With no rows the part gets an empty block list and zero counts.
            if (reader.Read())
            {
                #region additional configured io blocks
                    // These are PartIO columns and hold the same values on every joined row, so
                    // they are read only from the first.
                    if (!reader.IsDBNull(12))
                    {
                        additionalConfiguredInputBlocks = reader.GetInt32(12);
                    }
                    if (!reader.IsDBNull(13))
                    {
                        additionalConfiguredOutputBlocks = reader.GetInt32(13);
                    }
                    if(!reader.IsDBNull(14))
                    {
                        mapAllBits = reader.GetBoolean(14);
                    }
                #endregion

                    do
                    {
                        #region Reads Non Null row data to create IPartIoBlock
                        // Rows lacking any of the four point counts add no block.
                        if (!reader.IsDBNull(1) &&
                            !reader.IsDBNull(2) &&
                            !reader.IsDBNull(3) &&
                            !reader.IsDBNull(4))
                        {
                            Int32 digitalInputs = reader.GetInt32(1);
                            Int32 digitalOutputs = reader.GetInt32(2);
                            Int32 analogInputs = reader.GetInt32(3);
                            Int32 analogOutputs = reader.GetInt32(4);
                            // The per-block sizes serve as points per word for both analog and
                            // digital blocks and as the mask width. A null keeps the value from an
                            // earlier row.
                            if (!reader.IsDBNull(5))
                            {
                                numberOfAnalogInputs = reader.GetInt32(5);
                            }
                            if (!reader.IsDBNull(6))
                            {
                                numberOfAnalogOutputs = reader.GetInt32(6);
                            }
                            #region If Variables
                                // Rows with position, direction and word index are grouped into
                                // one digital block per run of rows sharing word index and
                                // direction.
                                if (!reader.IsDBNull(7) &&
                                    !reader.IsDBNull(8) &&
                                    !reader.IsDBNull(9))
                                {
                                    previousWordIndex = inputVariablePositioned = reader.GetInt32(9);
                                    mapInputDiscretes = isCurrentBlockInput = reader.GetBoolean(8);
                                    do
                                    {
                                        varName = "";
                                        varDesc = "";
                                        // A null column keeps the previous row's value, so such a
                                        // row joins the current group.
                                        if (!reader.IsDBNull(7))
                                        {
                                            inputPositioned = reader.GetInt32(7);
                                        }
                                        if (!reader.IsDBNull(8))
                                        {
                                            mapInputDiscretes = reader.GetBoolean(8);
                                        }
                                        if (!reader.IsDBNull(9))
                                        {
                                            inputVariablePositioned = reader.GetInt32(9);
                                        }
                                        if (!reader.IsDBNull(10))
                                        {
                                            varName = reader.GetString(10);
                                        }
                                        if (!reader.IsDBNull(11))
                                        {
                                            varDesc = reader.GetString(11);
                                        }
                                        // The first row of the next word stops the group without
                                        // advancing the reader, so the outer loop starts the next
                                        // block with that same row.
                                        if (previousWordIndex != inputVariablePositioned
                                            || mapInputDiscretes != isCurrentBlockInput)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            //add to the variables list
                                            variablePositions.Add(new VariablePosition(inputPositioned,
                                            varName, varDesc));
                                        }
                                        // Running out of rows ends both loops once the last block
                                        // is added.
                                        isEof = !reader.Read();
                                    } while (!isEof);
                                    //create and add the io block
                                    blockList.Add(new PartIoBlock(
                                        partNumber,//String partNumber,
                                        false,//Boolean analog,
                                        isCurrentBlockInput,//Boolean input,
                                        GetMask(variablePositions,//List<VariablePosition> variablePositions, 
                                            mapAllBits,//Boolean mapAllbits, 
                                            isCurrentBlockInput, //Boolean input,
                                            numberOfAnalogInputs, //Int32 inputsPerWord, 
                                            numberOfAnalogOutputs),//Int32 outputsPerWord
                                        previousWordIndex,//Int32 blockIndex,
                                        variablePositions.Count,//Int32 numOfPoints,
                                        variablePositions));//List<VariablePosition> variables);
                                    //1 less configured variable word block
                                    if (isCurrentBlockInput)
                                    {
                                        // Each variable block uses up one configured block. The
                                        // remaining counts are passed to PartIo and go negative
                                        // when more blocks are built than configured. A new
                                        // variable list is then started because the block keeps
                                        // the old one.
                                        additionalConfiguredInputBlocks--;
                                    }
                                    else
                                    {
                                        additionalConfiguredOutputBlocks--;
                                    }
                                    //Start a clean list of variables
                                    variablePositions = new List<VariablePosition>();
                                }//End of mapping variables
                                else
                                {
                                    //add the analog input blocks
                                    if (analogInputs > 0)
                                    {
                                        // Only rows lacking position data reach here, so a part
                                        // whose every row has position data gets no blocks from
                                        // these counts. Blocks are added in the order analog
                                        // inputs, analog outputs, digital inputs, digital outputs,
                                        // and each call subtracts the number of blocks it added.
                                        additionalConfiguredInputBlocks -= AddBlocks(
                                            partNumber, analogInputs, numberOfAnalogInputs,
                                            true, true, blockList);
                                    }
                                    if (analogOutputs > 0)
                                    {
                                        additionalConfiguredOutputBlocks -=
                                            AddBlocks(partNumber, analogOutputs,
                                            numberOfAnalogOutputs, true, false, blockList);
                                    }
                                    if (digitalInputs > 0)
                                    {
                                        // Digital points are split using the same per-block sizes
                                        // as analog ones.
                                        additionalConfiguredInputBlocks -= AddBlocks(partNumber,
                                            digitalInputs, numberOfAnalogInputs, false,
                                            true, blockList);
                                    }
                                    if (digitalOutputs > 0)
                                    {
                                        additionalConfiguredOutputBlocks -=
                                            AddBlocks(partNumber,
                                            digitalOutputs, numberOfAnalogOutputs,
                                            false, false, blockList);
                                    }
                                    isEof = !reader.Read();
                                }
                            #endregion
                        }
                        else
                        {
                            isEof = !reader.Read();
                        }
                        #endregion
                    } while (!isEof);
            }//End of reading rows
            #endregion
            reader.Close();
            // The per-block sizes passed on are those of the last row that had them.
            PartIo partIo = new PartIo(blockList, additionalConfiguredInputBlocks,
                additionalConfiguredOutputBlocks, numberOfAnalogInputs, numberOfAnalogOutputs);
            ioHash_.Add(partNumber, partIo);
            return partIo;
        }

        /// <summary>
        /// Splits a number of io points into word blocks and adds them to the list
        /// </summary>
        /// <param name="partNumber">The part number</param>
        /// <param name="numOfIOPoints">The total number of io points</param>
        /// <param name="pointsPerWord">The number of points in a word block</param>
        /// <param name="analog">True if the blocks are analog</param>
        /// <param name="input">True if the blocks are inputs</param>
        /// <param name="list">The list the blocks are added to</param>
        /// <returns>The number of blocks added</returns>
        private int AddBlocks(String partNumber, int numOfIOPoints, int pointsPerWord,
            bool analog, bool input, List<IPartIoBlock> list)
        {
            // Example: 20 points at 8 per word give blocks of 8, 8 and 4 with indices 0 to 2, and
            // 3 is returned. A per-word size of zero or less puts all points in one block. Indices
            // restart at 0 on every call, and at least one block is always added, even for zero
            // points.
            int pointsInBlock = 0;
            int blockIndex = 0;
            do
            {
                if (pointsPerWord > 0 && numOfIOPoints > pointsPerWord)
                {
                    pointsInBlock = pointsPerWord;
                    numOfIOPoints -= pointsPerWord;
                }
                else
                {
                    pointsInBlock = numOfIOPoints;
                    numOfIOPoints = 0;
                }
                list.Add(new PartIoBlock(partNumber, analog, input,
                    GetMask(pointsInBlock), blockIndex, pointsInBlock, null));
                blockIndex++;
            } while (numOfIOPoints > 0);
            return blockIndex;
        }

        /// <summary>
        /// Returns a binary mask 
        /// </summary>
        /// <param name="variablePositions">The list of variablePositions</param>
        /// <param name="mapAllbits">The flag indicating whether or not to map
        /// all bits in the word based on the number of points per word, or just
        /// the variableposition</param>
        /// <param name="input">True if the word is an input word</param>
        /// <param name="inputsPerWord">Indicates how many inputs
        /// are in a word block. This is used if we a mapping all
        /// bits in a word</param>
        /// <param name="outputsPerWord">Indicates how many outputs
        /// are in a word block.  Used if we are mapping all bits in
        /// a word</param>
        /// <returns>This is the binary mask</returns>
        private ulong GetMask(List<VariablePosition> variablePositions, Boolean mapAllbits, Boolean input, int inputsPerWord, int outputsPerWord)
        {
            // Math.Pow gives a double that is cast to ulong, so widths or bit positions above 63
            // do not fit.
            ulong mask = 0;
            if (mapAllbits)
            {
                // All bits below the per-word count are set: 8 points give 2^8 - 1 = 255, and a
                // count of 0 gives 0.
                if(input)
                {
                    mask = (ulong)Math.Pow(2, inputsPerWord) - 1;
                }
                else
                {
                    mask = (ulong)Math.Pow(2, outputsPerWord) - 1;
                }
            }
            else
            {
                // Only the bits at the variable positions are set: positions 0 and 3 give 1 + 8 =
                // 9.
                foreach (VariablePosition varPos in variablePositions)
                {
                    mask = (ulong)Math.Pow(2, varPos.Position) | mask;
                }
            }
            return mask;
        }

        /// <summary>
        /// Returns a binary mask 
        /// </summary>
        /// <param name="numberOfPoints">The number of points in the block</param>
        /// <returns>The binary mask</returns>
        private ulong GetMask(int numberOfPoints)
        {
            // Bit 0 is always set, so 0 points still give 1, and 4 points give 0b1111 = 15.
            ulong mask = 1;
            for (int k = 0; k < numberOfPoints; k++)
            {
                mask = (ulong)Math.Pow(2, k) | mask;
            }
            return mask;
        }

        #endregion
    }
}
