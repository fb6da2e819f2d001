/*
 * Holds waveform recorder settings for binding. Each int setter saves a value that differs from
 * the current one and raises PropertyChanged with the property's name, while an equal value is
 * ignored. RecordedChannels returns the one ChannelSelection created with the instance, so
 * channels are changed through that object, and this class raises no event for such changes.
 */
namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
  public class
WaveformRecorder:
System.ComponentModel.INotifyPropertyChanged
  {
    private int _trigger;
    private int _recMode;
    public int
Trigger
    {
      get
      {
        return _trigger;
      }
      set
      {
        if
(value
!=
_trigger)
        {
          // The field is updated before the event is raised, so handlers that read Trigger see the
          // new value.
          _trigger=
value;
          OnPropertyChanged("Trigger");
        }
      }
    }
    public int
TriggerMode
    {
      get
      {
        return _recMode;
      }
      set
      {
        if
(value
!=
_recMode)
        {
          _recMode=
value;
          OnPropertyChanged("TriggerMode");
        }
      }
    }
    public int
StoreBufferLen
    {
      get
      {
        return _storeBufferLen;
      }
      set
      {
        if
(value
!=
_storeBufferLen)
        {
          _storeBufferLen=
value;
          OnPropertyChanged("StoreBufferLen");
        }
      }
    }
    public int
PretriggerLen
    {
      get
      {
        return _pretriggerLen;
      }
      set
      {
        if
(value
!=
_pretriggerLen)
        {
          _pretriggerLen=
value;
          OnPropertyChanged("PretriggerLen");
        }
      }
    }
    public int
MaxBufferLength
    {
      get
      {
        return _maxBufferLen;
      }
      set
      {
        if
(value
!=
_maxBufferLen)
        {
          _maxBufferLen=
value;
          OnPropertyChanged("MaxBufferLength");
        }
      }
    }
    public ChannelSelection
RecordedChannels
    {
      get
      {
        // This property has no setter and the field is readonly, so every caller gets the same
        // object.
        return _recordedChannels;
      }
    }
    public event
System.ComponentModel.PropertyChangedEventHandler
PropertyChanged;
    protected void
OnPropertyChanged(string propertyName)
    {
      // Copying to a local keeps a concurrent unsubscribe from making the invoked delegate null
      // after the check.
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
    /// The Conditional attribute removes calls to this method from builds without DEBUG. It checks
    /// the name against the runtime type's public properties.
    /// </summary>
    [
System.Diagnostics.Conditional("DEBUG"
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
    /// <summary>
    /// These defaults are set at construction without notification.
    /// </summary>
    private int _storeBufferLen=10;
    private int _pretriggerLen=2;
    private int _maxBufferLen=610000;
    private readonly ChannelSelection _recordedChannels=
new
ChannelSelection();
  }
}
