// Stand-in for the Facebook SDK's IFacebook, as far as the files call it: the language codes that they
// compare with Utility.RentetiaUtility.languageCode (an int). No file gives the number for Vietnamese;
// 12 is this stand-in's choice, apart from the codes the files use for other languages (0, 1, 4, 5, 6, 18).
public interface IFacebook
{
    public static class LanguageCode
    {
        public const int LC_VIETNAMESE = 12;
    }
}
