// ChannelSelection imports this namespace; it holds no type that the part's files name.
namespace Elsalix.PowerView.RemoteConfiguration.Data.Abstracts
{
}
