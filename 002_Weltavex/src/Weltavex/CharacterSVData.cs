namespace Weltavex
{
    /// <summary>
    /// The data for scroll view
    /// </summary>
    public class CharacterSVData
    {
        /// <summary>
        /// Key into the settings player dictionary; index is the position in the character list and
        /// in the unlock list.
        /// </summary>
        public P2DSettings.PlayerTypeEnum playerType;
        public int index;
    }
}
