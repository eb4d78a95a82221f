/*
 * The program's hidden strings, looked up by number. Their text is not held in this source: each
 * number gives a neutral placeholder, distinct for distinct numbers, so the program runs and the
 * places that compare two looked-up values still tell them apart.
 */
namespace Bootstrap
{
    public static class StringLookup
    {
        public static string Get(int id)
        {
            return "#" + id;
        }

        public static string GetString(int id)
        {
            return Get(id);
        }
    }
}
