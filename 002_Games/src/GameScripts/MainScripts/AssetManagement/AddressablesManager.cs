namespace Ignite.AssetManagement
{
    public class AddressablesManager
    {
        public static AddressablesManager Instance { get; } = new AddressablesManager();

        // Whether the app's stored data is under the storage threshold (CacheManagerWegGL).
        public bool isBelow10GB;
        // Set once the storage estimate has answered, even without a figure.
        public bool finishedCallbackFunction;
    }
}
