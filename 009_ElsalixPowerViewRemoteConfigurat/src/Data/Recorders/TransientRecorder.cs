/*
 * Holds a transient recorder's trigger and buffer settings as properties that can be bound. Each
 * setter stores a new value only when it differs from the current one, and then raises
 * PropertyChanged with the property's name. No range checks are made, so any value of the field's
 * type is accepted.
 */
namespace
Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
  public class
TransientRecorder:
System.ComponentModel.INotifyPropertyChanged
  {
    private int _triggerSource;
    private int _triggeringMode;
    public int
TriggerSource
    {
      get
      {
        return _triggerSource;
      }
      set
      {
        // An equal value returns without raising the event, so assigning the same value twice
        // notifies listeners only once.
        if
(value
!=
_triggerSource)
        {
          _triggerSource=
value;
          OnPropertyChanged("TriggerSource");
        }
      }
    }
    public int
TriggerMode
    {
      get
      {
        return _triggeringMode;
      }
      set
      {
        if
(value
!=
_triggeringMode)
        {
          _triggeringMode=
value;
          OnPropertyChanged("TriggerMode");
        }
      }
    }
    public float
TriggerValueDV
    {
      get
      {
        return _triggerValuedV;
      }
      set
      {
        // This is an exact float comparison, so even a tiny rounding difference counts as a change
        // and notifies. NaN never equals itself, so setting NaN raises the event every time.
        if
(value
!=
_triggerValuedV)
        {
          _triggerValuedV=
value;
          OnPropertyChanged("TriggerValueDV");
        }
      }
    }
    /// <summary>
    /// Field initializers apply these defaults at construction, and no PropertyChanged event is
    /// raised for them.
    /// </summary>
    private float _triggerValuedV=50;
    public int
StoreBufferLen
    {
      get
      {
        return _bufferLengthIp;
      }
      set
      {
        if
(value
!=
_bufferLengthIp)
        {
          _bufferLengthIp=
value;
          OnPropertyChanged("StoreBufferLen");
        }
      }
    }
    private int _bufferLengthIp=10;
    public int
PretriggerLen
    {
      get
      {
        return _pretriggerLengthIP;
      }
      set
      {
        if
(value
!=
_pretriggerLengthIP)
        {
          _pretriggerLengthIP=
value;
          OnPropertyChanged("PretriggerLen");
        }
      }
    }
    private int _pretriggerLengthIP=3;
    public int
MaxBufferLength
    {
      get
      {
        return _maxBufferLength;
      }
      set
      {
        if
(value
!=
_maxBufferLength)
        {
          _maxBufferLength=
value;
          OnPropertyChanged("MaxBufferLength");
        }
      }
    }
    private int _maxBufferLength=610000;
    public event
System.ComponentModel.PropertyChangedEventHandler
PropertyChanged;
    protected void
OnPropertyChanged(string propertyName)
    {
      // The delegate is copied to a local first, so a handler removed on another thread between
      // the check and the call cannot cause a null reference.
      System.ComponentModel.PropertyChangedEventHandler
propertyChanged=
PropertyChanged;
      if
(propertyChanged
!=
null)
      {
        propertyChanged(this,
new
System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
    /// <summary>
    /// The compiler drops every call to this method unless DEBUG is defined. When called, it looks
    /// the name up among the runtime type's public properties.
    /// </summary>
    [
System.Diagnostics.Conditional(
"DEBUG"
)]
    private void
VerifyProperty(string
propertyName)
    {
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
