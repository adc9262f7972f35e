/*
 * Serializes a level's current level, play mode, points and bubble grid into one string and parses
 * it back. Both constructors end in RebuildDataFromRaw, so the properties are filled from RawData;
 * the grid constructor first writes RawData through BuildData. The layout is
 * level;mode;points;width;height;cells; where cells lists BubbleSaveData tokens by column, x outer
 * and y inner.
 */
using Assets.Scripts.Save;
using UnityEngine;

namespace Assets.Scripts.Save
{
    public class SaveData
    {
        /// <summary>
        /// Must differ from the ';' and ',' of the outer layout, or splitting a cell token would
        /// break.
        /// </summary>
        public const char BubbleSaveDataDeliminator = '!';

        private string _rawData = string.Empty;
        private int _points;
        private int _currentLevel;
        private PlayModes _playMode;
        private BubbleSaveData[][] _bubbleTypes;

        public SaveData(int currentLevel, PlayModes playMode, int currentPoints, LevelController.BubbleTypeData[][] grid)
        {
            BuildData(currentLevel, playMode, currentPoints, grid);
            RebuildDataFromRaw();
        }

        public SaveData(string data)
        {
            RawData = data;
            RebuildDataFromRaw();
        }

        public bool HasSaveData { get { return !string.IsNullOrEmpty(RawData); } }

        public string RawData
        {
            get { return _rawData; }
            private set { _rawData = value; }
        }

        public int Points
        {
            get { return _points; }
            private set { _points = value; }
        }

        public int CurrentLevel
        {
            get { return _currentLevel; }
            private set { _currentLevel = value; }
        }

        public PlayModes PlayMode
        {
            get { return _playMode; }
            private set { _playMode = value; }
        }

        public BubbleSaveData[][] BubbleTypes
        {
            get { return _bubbleTypes; }
            set { _bubbleTypes = value; }
        }

        public override string ToString()
        {
            return RawData;
        }

        /// <summary>
        /// Assigns each non-empty ';' field by its position. The cell field is built with whatever
        /// width and height were read before it, so if it comes first they are zero. Fields past
        /// the known positions are ignored.
        /// </summary>
        private void RebuildDataFromRaw()
        {
            var brokenUpData = RawData.Split(';');

            int arrayPosition = 0;
            int gridWidth = 0;
            int gridHeight = 0;

            foreach (var dataElement in brokenUpData)
            {
                // The trailing ';' from BuildData yields an empty last element. Because empty
                // fields don't advance arrayPosition, an empty field in the middle would shift
                // every later field down one slot.
                if (string.IsNullOrEmpty(dataElement))
                    continue;

                if (arrayPosition == (int)SaveArrayPosition.CurrentLevel)
                {
                    CurrentLevel = dataElement.ParseWithDefault(0);
                }
                else if (arrayPosition == (int)SaveArrayPosition.PlayMode)
                {
                    PlayMode = (PlayModes)dataElement.ParseWithDefault(0);           
                }
                else if (arrayPosition == (int)SaveArrayPosition.Points)
                {
                    Points = dataElement.ParseWithDefault(0);
                }
                else if (arrayPosition == (int)SaveArrayPosition.GridX)
                {
                    gridWidth = dataElement.ParseWithDefault(0);
                }
                else if (arrayPosition == (int)SaveArrayPosition.GridY)
                {
                    gridHeight = dataElement.ParseWithDefault(0);
                }
                else if (arrayPosition == (int)SaveArrayPosition.BubbleTypes)
                {
                    BuildBubbleTypes(dataElement, gridWidth, gridHeight);
                }

                arrayPosition++;
            }
        }

        /// <summary>
        /// Consumes tokens in the same x-outer, y-inner order that BuildData writes them. For a 2x3
        /// grid, tokens 0–2 fill column 0 and tokens 3–5 fill column 1. The trailing ',' leaves one
        /// empty token that is never read. Fewer than width*height tokens throws.
        /// </summary>
        private void BuildBubbleTypes(string data, int gridWidth, int gridHeight)
        {
            BubbleTypes = new BubbleSaveData[gridWidth][];

            var tokens = data.Split(new char[] { ',' });

            int sequentialIndex = 0;

            for (int x = 0; x < gridWidth; x++)
            {
                BubbleSaveData[] row = new BubbleSaveData[gridHeight];
                BubbleTypes[x] = row;

                for (int y = 0; y < gridHeight; y++)
                {
                    var token = tokens[sequentialIndex++];
                    BubbleTypes[x][y] = new BubbleSaveData(token);
                }
            }
        }

        /// <summary>
        /// Width comes from grid.Length and height from grid[0], so the grid must be non-empty and
        /// have equal columns. A null cell is saved as type -1 with power 0 and not infected.
        /// </summary>
        private void BuildData(int currentLevel, PlayModes playMode, int currentPoints, LevelController.BubbleTypeData[][] grid)
        {
            int gridWidth = grid.Length;
            int gridHeight = grid[0].Length;

            string bubbleTypes = string.Empty;

            for (int x = 0; x < gridWidth; x++)
            {
                for (int y = 0; y < gridHeight; y++)
                {
                    BubbleTypes t = (BubbleTypes)(grid[x][y] == null ? -1 : (int)grid[x][y].BubbleType);
                    BubblePowers p = (BubblePowers)(grid[x][y] == null ? 0 : (int)grid[x][y].Script.BubblePower);
                    bool i = grid[x][y] == null ? false : grid[x][y].Script.IsInfected;
                    BubbleSaveData data = new BubbleSaveData(t, p, i);
                    bubbleTypes += data + ",";
                }
            }

            // Level 3, mode 1, 500 points and a 1x2 grid holding one type-0 bubble and one empty
            // cell give "3;1;500;1;2;0!0!0,-1!0!0,;".
            _rawData = string.Format("{0};{1};{2};{3};{4};{5};",
                                     currentLevel, (int)playMode, currentPoints,
                                     gridWidth, gridHeight, bubbleTypes);
        }
    }
}
