namespace Elsalix.PowerView.Analyzer
{

}
