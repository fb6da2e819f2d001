/*
 * Holds the VT setting as an integer that starts at 1 and is kept between 1 and 4000, and reports
 * real changes through PropertyChanged.
 */
namespace
Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
  public class
VoltageSetup : System.ComponentModel.INotifyPropertyChanged
  {
    private int _vt=1;
    public int
VT
    {
      get
      {
        return _vt;
      }
      set
      {
        // Out-of-range input is dropped silently, with no event or error. For example, 0 or 4001
        // leaves VT unchanged, while 4000 is stored.
        if
(value
<
1
||
value
>
4000)
          return;
        if
(value
!=
_vt)
        {
          _vt=
value;
          OnPropertyChanged("VT");
        }
      }
    }
    public event
System.ComponentModel.PropertyChangedEventHandler
PropertyChanged;
    protected void
OnPropertyChanged(string propertyName)
    {
      System.ComponentModel.PropertyChangedEventHandler
propertyChanged=
PropertyChanged;
      if
(propertyChanged
!=
null)
      {
        // This runs only after _vt is updated, so handlers reading VT see the new value.
        propertyChanged(this,
new
System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
    [
System.Diagnostics.Conditional(
"DEBUG"
)]
    private void
VerifyProperty(string
propertyName)
    {
      // The lookup uses the runtime type, so public properties of a derived class also match.
      System.Type type=
GetType();
      System.Reflection.PropertyInfo propertyInfo=
type.GetProperty(propertyName);
      if
(propertyInfo
==
null)
      {
        string
message=
"OnPropertyChanged was invoked with invalid property name {0}. {0} is not a public property of {1}.";
        message=
string.Format(
message,
propertyName,
type.FullName);
      }
    }
  }
}
