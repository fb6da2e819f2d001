/*
 * Download-site address builder used for instrument firmware packages, inheriting all behaviour
 * unchanged.
 */
namespace Elsalix.Updater
{
    public class PQFamilyHttpsInfo : BaseHttpsInfo
    {
    }
}
