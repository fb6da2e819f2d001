/*
 * Outcome of a download; Undefined is the zero default.
 */
namespace Elsalix.Updater
{
    public enum DownloadResultType
    {
        Undefined,
        Success,
        UserInterrupt,
        NoReleasesFound,
        InvalidUrl,
        FailedSizeDifferent,
        FailedException
    }
}
