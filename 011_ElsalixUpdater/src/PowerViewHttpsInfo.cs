/*
 * Empty subclass that takes all its behavior from BaseHttpsInfo.
 */
namespace Elsalix.Updater
{
    public class PowerViewHttpsInfo : BaseHttpsInfo 
    {
        
    }
}
