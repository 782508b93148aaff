/*
 * Holds a fixed user prompt about pressing the bridge button.
 */
namespace ElsaNix.Life.Core.Common
{
    public static class InfoMessageText
    {
        public const string PressButtonAndContinue = "Press button on bridge and close popup";
    }
}
