// Stand-in for the install-tracking (eeatPlugin) and store-page (UniStoreOpener) native plug-ins: they record their calls.
public static class eeatPlugin
{
    public static string[] lastCPI; // the arguments of the last CPI call

    public static void CPI(string apiKey, string uuidKey, string a, string b, string appKey) { lastCPI = new string[] { apiKey, uuidKey, a, b, appKey }; }
}

public static class UniStoreOpener
{
    public static int opened; // how many times the store page was asked for

    public static void OpenStore() { opened++; }
}
