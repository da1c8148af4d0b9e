namespace Game32
{
    // Game32's shared constants
    public class GMDefine
    {
        // the game's pages (Game32Root.currentPage)
        public enum NowSence
        {
            /// <summary>
            /// Values are compared against Game32Root.currentPage, so they must keep these numbers.
            /// </summary>
            MainGame = 0,
            DoubleGame = 1
        }

        // RentetiaUtility.languageCode values (1 Japanese as elsewhere; 0 and 18 Spanish are taken)
        public static class AppLanguage
        {
            /// <summary>
            /// Page2 tests languageCode against the literal 18, not a constant from this class.
            /// </summary>
            public const int LANG_JA_JP = 1;
            public const int LANG_DE_DE = 5;
            public const int LANG_FR_FR = 6;
        }
    }
}
