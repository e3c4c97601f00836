using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// State of the main window: the login status text and the SQL connection string of the
    /// logged-in session.
    /// </summary>
    public class MainWindow_ViewModel : INotifyPropertyChanged
    {
        private string _status = "Nie połączono z nexo";
        private string _conStr;

        public string lblStatus
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("lblStatus"); }
        }

        public string sConStr
        {
            get { return _conStr; }
            set { _conStr = value; OnPropertyChanged("sConStr"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
