/*
 * Holds process-wide endpoint settings. Query sends GET ApiUrl/action?uid=uid through one shared
 * HttpClient and parses the reply body as an int. SetApi stores a key string and a URL together.
 */
namespace HDCQ
{
    public static class YahooApi
    {
        public static string ApiUrl;
        private static HttpClient client = new HttpClient();

        public static async Task <int> Query(string action, long uid)
        {
            // int.Parse throws FormatException unless the whole reply body is an integer.
            return(int.Parse(await client.GetStringAsync(string.Format("{0}/{1}?uid={2}", ApiUrl, action, uid))));
        }
    }

    public static class VectorApi
    {
        public static string KeyString;
        public static string Url;

        public static void SetApi(string keyString, string url)
        {
            KeyString = keyString;
            Url       = url;
        }
    }
}
