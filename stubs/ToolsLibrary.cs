// Stand-in for the maker's ToolsLibrary, which can't be had: text that is not a number reads as -1.
namespace ToolsLibrary.util
{
    public class Tools
    {
        public static bool StrToBool(string str)
        {
            bool result;
            return bool.TryParse(str, out result) ? result : StrToInt(str) > 0;
        }

        public static int StrToInt(string str)
        {
            int result;
            return int.TryParse(str, out result) ? result : -1;
        }

        public static long StrToLong(string str)
        {
            long result;
            return long.TryParse(str, out result) ? result : -1;
        }
    }
}
