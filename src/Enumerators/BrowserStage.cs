namespace PELSANIA.RALSAVEL.RD.WebView2.Enumerators
{
    public enum BrowserStage
    {
        // Nothing sets this stage: it is the default until the first navigation starts.
        Initializing,
        NavigationStarting,
        NavigationSuccess,
        NavigationCanceled,
        NavigationError
    }
}
