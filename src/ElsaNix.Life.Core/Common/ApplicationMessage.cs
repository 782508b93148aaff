/*
 * Holds one constant string for a data-collection notification.
 */
namespace ElsaNix.Life.Core.Common
{
    public class ApplicationMessage
    {
        public const string NotificationMessage = "ElsaNix Life is collectiong data.";
    }
}
