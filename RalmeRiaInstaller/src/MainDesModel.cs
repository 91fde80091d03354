using System.ComponentModel;

namespace RalmeRiaInstaller
{
    /// <summary>
    /// The main window's DataContext: Des is the progress line that Kernal.ShowDes sets during an
    /// install or uninstall.
    /// </summary>
    public class MainDesModel : INotifyPropertyChanged
    {
        private string _Des;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Des
        {
            get { return _Des; }
            set
            {
                _Des = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Des"));
            }
        }
    }
}
