/*
 * Builds one block of a level by appending (item index, position) pairs to a shared Point array,
 * choosing a pattern at random from the current ToolSet game type and difficulty. The constructor
 * draws creationIndex and modifierIndex, then runs one easy switch or two hard switches that call
 * AddItem. AddItem writes at the global ToolSet.LevelBlockCount and advances it, so blocks built
 * one after another fill the same array back to back. The caller must reset that counter and size
 * the array, and the order of construction decides the order of entries.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Rainbow_Runner
{
    /// <summary>
    /// All of the work happens in the constructor. An instance only keeps the array reference and
    /// its own offset so that AddItem can place entries.
    /// </summary>
    class LevelBlock
    {
        /// <summary>
        /// Selects the base pattern. It is left at 0 when not assigned and is set to 666 for hard
        /// wall-run, a value no case matches.
        /// </summary>
        int creationIndex;
        /// <summary>
        /// Selects the added pattern in the hard modes. In the easy modes it stays at its default
        /// 0, but the switch that reads it is skipped there.
        /// </summary>
        int modifierIndex;
        /// <summary>
        /// Kept as a reference to the caller's array, so every AddItem write lands in that array
        /// rather than in a copy.
        /// </summary>
        Point[] ORDERARRAY;
        /// <summary>
        /// Base position of this block, added to every offset passed to AddItem.
        /// </summary>
        int blockSize;

        /// <summary>
        /// Create a new level block
        /// </summary>
        public LevelBlock(Point[] ORDERARRAY, int blockIndex, int blockMax, int blockModMax)
        {
            this.ORDERARRAY = ORDERARRAY;

            // The random range depends on both game type and difficulty. Random.Next excludes its
            // upper bound, so Next(0, 5) yields 0 to 4.
            if(ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
            {
                if (ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
                {
                    // Values 0 to 4 reach only the first four pattern groups of the easy switch.
                    creationIndex = ToolSet.rnd.Next(0, 5); //EASY
                }
                else
                {
                    // No case in the hard creation switch is 666, so in hard wall-run only the
                    // modifier patterns add items.
                    creationIndex = 666;
                    // Values 0 to 8 cover every case of the modifier switch.
                    modifierIndex = ToolSet.rnd.Next(0, 9);//HARD + CRAZY
                }
            }
            else
            {
                if (ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
                {
                    // Values 0 to 8.
                    creationIndex = ToolSet.rnd.Next(0, 9); //EASY
                }
                else
                {
                    // The +1 makes blockMax inclusive. With blockMax 13 the draw is 0 to 13, and
                    // values without a case, such as 3, add nothing from this switch.
                    creationIndex = ToolSet.rnd.Next(0, blockMax + 1); //HARD + CRAZY
                    // The +1 makes blockModMax inclusive as well. Values above 8 match no modifier
                    // case and add nothing.
                    modifierIndex = ToolSet.rnd.Next(0, blockModMax + 1); //HARD + CRAZY
                }
            }

            // Converts the block number into a position. With BLOCKSIZE 10 and blockIndex 3,
            // blockSize is 30, so AddItem(2, 5) stores X 2, Y 35.
            blockSize = ToolSet.BLOCKSIZE * blockIndex;

            

            ////////////////////////////////////////
            ////////////////////////////////////////
            //EASYEASY EASY EASYEASY E A S Y ///////
            ////////////////////////////////////////
            ////////////////////////////////////////

            #region EASYBLOCK
            if (ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
            {
                

                //Block 1.
                switch (creationIndex)
                {
                    // Cases 0 and 1 share one pattern by falling through, which gives it twice the
                    // chance of the others.
                    case 0://BASE CONFIG
                    case 1:
                        //  X X X X X C X X 
                        AddItem(0, 0);
                        AddItem(0, 2);
                        AddItem(0, 4);
                        AddItem(0, 6);
                        break;

                    case 2:
                        //  X X X X X C X X 
                        AddItem(0, 0);
                        AddItem(0, 4);
                        break;

                    case 3:
                        //  X X X X X C X X 
                        AddItem(0, 2);
                        AddItem(0, 6);
                        break;

                    case 4:
                        //  X X X X X C X X 
                        AddItem(0, 0);
                        AddItem(0, 1);
                        AddItem(0, 4);
                        AddItem(0, 5);
                        break;

                    // Case 5 falls through into case 6, so both produce the same four entries.
                    case 5:
                    //  X X X X C X X X
                    case 6:
                        AddItem(2, 0);
                        AddItem(2, 2);
                        AddItem(2, 4);
                        AddItem(2, 6);
                        break;

                    case 7:
                        //  X X X X C X X X
                        AddItem(2, 0);
                        AddItem(0, 1);
                        AddItem(2, 4);
                        AddItem(0, 5);
                        break;

                    case 8:
                        //  X X X X C X X X 
                        AddItem(3, 0);
                        AddItem(3, 4);
                        break;

                    case 9:
                        //  X X X X C X X X
                        AddItem(3, 2);
                        AddItem(3, 4);
                        AddItem(3, 5);
                        AddItem(3, 7);
                        break;
                }

            }
            #endregion


            ////////////////////////////////////////
            ////////////////////////////////////////
            //HARD HARDHARD H D DARHD H A R D!! ////
            ////////////////////////////////////////
            ////////////////////////////////////////
            #region HARDBLOCK

            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.BEGINNER && ToolSet.DIFFICULTY != ToolSet.Difficulty.EASY)
            {
                //Block 1.
                switch (creationIndex)
                {
                    // This switch and the modifier switch below both run in the hard modes,
                    // creation entries first. Entries are not deduplicated, so both can place
                    // items at the same offset; for example creation 0 and modifier 0 both write
                    // offset 0.
                    case 0:
                        //C
                        //X
                        //X
                        //X
                        //X
                         
                        AddItem(2, 0); 
                        AddItem(2, 1); 
                        AddItem(2, 2); 
                        AddItem(2, 5); 
                        AddItem(2, 7); 

                        break;

                    // Stacked labels let two random values map to one pattern and double its odds.
                    // The same holds for 4/5, 6/7 and 10/11.
                    case 1:
                    case 2:

                        //C
                        //X
                        //X
                        //X
                        //X
                        //   X
                        AddItem(2, 1); 
                        AddItem(2, 2); 
                        AddItem(2, 5); 
                        AddItem(2, 6); 

                        break;

                    case 4:
                    case 5:

                        //C
                        //X
                        //X
                        // X
                        // X
                        // X
                        //  X
                        AddItem(3, 0);
                        AddItem(2, 1); 
                        AddItem(3, 2); 
                        AddItem(2, 5); 


                        break;

                    case 6:
                    case 7:

                        //C
                        //C
                        //   X
                        //    X
                        //    X
                        //     && 
                        AddItem(3, 0);
                        AddItem(3, 4); 

                        break;

                    case 8:

                        //C
                        //   X
                        //      X
                        //C 
                        AddItem(4, 0);
                        AddItem(2, 2); 
                        AddItem(3, 4); 
                        AddItem(2, 6); 
                         

                        break;

                    case 9:

                        //C
                        //C
                        //
                        //
                        //    X
                        //     X
                        //     && 
                        AddItem(4, 0);
                        AddItem(4, 1); 
                        AddItem(4, 5); 
                        AddItem(4, 6); 

                        break;

                    case 10:
                    case 11:

                        //C
                        //
                        //   X
                        //
                        //     X
                        //
                        //      X
                        AddItem(4, 0);
                        AddItem(4, 2); 
                        AddItem(4, 4);
                        AddItem(4, 6); 

                        break;

                    case 12:

                        //C
                        //   X
                        //     X
                        //C
                        //         X
                        //          X  
                        AddItem(2, 0);
                        AddItem(2, 1); 
                        AddItem(3, 2); 
                        AddItem(4, 5); 
                        AddItem(3, 6); 

                        break;
                    case 13:

                        //     C
                        //      X 
                        AddItem(5, 7);
                        // Only the two highest difficulties get the extra entries. Hard alone
                        // places just the single item at offset 7.
                        if (ToolSet.DIFFICULTY == ToolSet.Difficulty.RIDICULOUS || ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC)
                        {
                            AddItem(2, 3);
                            AddItem(2, 5);
                        } 
                        break;
                }
            }
            #endregion

            ////////////////////////////////////////
            ////////////////////////////////////////
            //HARD HARDHARD H D DARHD H A R D!! ////
            //CRAZYCRAZYCRAZY  CRAZY CR A ZY C   ///
            ////////////////////////////////////////
            ////////////////////////////////////////
            #region CRAZY

            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.BEGINNER && ToolSet.DIFFICULTY != ToolSet.Difficulty.EASY)
            {
                //Block 1.
                switch (modifierIndex)
                {
                    //  X X X X X C X X  
                    case 0://BASE CONFIG
                        // The four even offsets with item 0 form the baseline that most modifier
                        // cases start from before the difficulty-specific additions.
                        AddItem(0, 0);
                        AddItem(0, 2);
                        AddItem(0, 4);
                        AddItem(0, 6);
                        // Extras that depend on game type are applied only in wall-run. Here
                        // RIDICULOUS and MASOCHISTIC fill the odd offsets too, so item 0 covers
                        // every offset from 0 to 7.
                        if (ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
                        {
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    AddItem(0, 1);
                                    AddItem(0, 3);
                                    AddItem(0, 5);
                                    AddItem(0, 7);
                                    break;
                            }
                        } 
                        break;

                    case 1:
                        //  X X X X X C X X 
                        AddItem(0, 2);
                        AddItem(0, 4);
                        // This difficulty check applies in both game types. The wall-run check
                        // after it adds further entries, so in wall-run at the top difficulties
                        // case 1 fills all eight offsets.
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.RIDICULOUS:
                            case ToolSet.Difficulty.MASOCHISTIC:
                                AddItem(0, 0);
                                AddItem(0, 3); 
                                AddItem(0, 6);
                                break;

                        }
                        if (ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
                        {
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    AddItem(0, 1);
                                    AddItem(0, 5);
                                    AddItem(0, 7);
                                    break;
                            }
                        }
                        break;

                    case 2:
                        //  X X X X X C X X
                        AddItem(0, 0);
                        AddItem(0, 2);
                        AddItem(0, 4);
                        AddItem(0, 6);

                        // Item 1 fills the odd offsets 1 and 5 alongside the even item-0 baseline.
                        // The top difficulties add 3 and 7, completing the odd set.
                        AddItem(1, 1);
                        AddItem(1, 5);

                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.RIDICULOUS:
                            case ToolSet.Difficulty.MASOCHISTIC:
                                AddItem(1, 3);
                                AddItem(1, 7);

                                break;

                        }

                        break;

                    case 3:
                        //  X X X X X C X X 
                        AddItem(0, 0); 
                        AddItem(0, 3); 
                        AddItem(0, 6); 
                        break;

                    case 4:
                        //  X X X X X C X X 
                        AddItem(0, 0);
                        AddItem(0, 1);
                        AddItem(0, 4);
                        AddItem(0, 5);

                        // In wall-run at the top difficulties, case 4 ends up with an entry at
                        // every offset from 0 to 7: item 0 at 0, 1, 3, 4, 5 and 7, and item 1 at 2
                        // and 6.
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.RIDICULOUS:
                            case ToolSet.Difficulty.MASOCHISTIC:
                                AddItem(1, 2);
                                AddItem(1, 6); 
                                break;
                        }
                        if (ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
                        {
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    AddItem(0, 3);
                                    AddItem(0, 7);
                                 
                                    break;
                            }
                        }
                        break;

                    case 5:
                        //  X X X X X C X X 
                        AddItem(0, 0);
                        AddItem(0, 1);
                        AddItem(0, 4);
                        AddItem(0, 5);
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.RIDICULOUS:
                            case ToolSet.Difficulty.MASOCHISTIC:
                                AddItem(1, 3);
                                AddItem(1, 7);
                                break;
                        }
                        if (ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
                        {
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    AddItem(0, 2);
                                    AddItem(0, 6);
                     
                                    break;
                            }
                        }
                        break;

                    case 6:
                        //  X X X X X C X X
                        AddItem(0, 0);
                        AddItem(0, 1);
                        AddItem(0, 4);
                        AddItem(0, 5);
                        if (ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
                        {
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    AddItem(0, 2);
                                    AddItem(0, 3);
                                    AddItem(0, 6);
                                    AddItem(0, 7);
                                    break;
                            }
                        }
                        break;

                    case 7:
                        //  X X X X X C X X
                        AddItem(0, 0);
                        AddItem(0, 2);
                        AddItem(0, 4);
                        AddItem(0, 6);

                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.RIDICULOUS:
                            case ToolSet.Difficulty.MASOCHISTIC:
                             
                                AddItem(1, 1);
                                AddItem(1, 3);
                                AddItem(1, 5);
                                AddItem(1, 7);
                         
                                break;
                            
                        }

                        break;

                    case 8:
                        //  X X X X X C X X
                        AddItem(0, 0);
                        AddItem(0, 2);
                        AddItem(0, 4);
                        AddItem(0, 6);
                        break; 


                }
            }
            #endregion

        }

        /// <summary>
        /// Appends one entry at the shared index ToolSet.LevelBlockCount. There is no bounds check,
        /// so if ORDERARRAY is too short for all the blocks built, the write throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void AddItem(int enemyIndex, int blockOffset)
        {
            // Indexing the array element directly updates the stored Point in place, which is why
            // X and Y can be assigned separately.
            ORDERARRAY[ToolSet.LevelBlockCount].X = enemyIndex;
            ORDERARRAY[ToolSet.LevelBlockCount].Y = blockSize + blockOffset;
            // Advancing the shared counter is what lets the next AddItem call, from this block or
            // a later one, write to the following slot.
            ToolSet.LevelBlockCount++;
        }

    }
}
