/*
 * A view model shared by the tests. Address gives a two-step path such as "Address.City", and
 * Command supplies the commands for the drop tests.
 */
namespace Vector.WinFormsMvvm.Tests
{
    /// <summary>
    /// A view model for the tests: each property notifies only when its value changes.
    /// </summary>
    public class TestPerson : ViewModelBase
    {
        private string mName;
        private string mLastName;
        private bool mIsActive;
        private TestAddress mAddress;
        private ICommand mCommand;

        public string Name
        {
            get { return mName; }
            set { if (mName != value) { mName = value; NotifyPropertyChanged(() => Name); } }
        }

        public string LastName
        {
            get { return mLastName; }
            // Notifies by string instead of by expression, so both forms of NotifyPropertyChanged
            // are used.
            set { if (mLastName != value) { mLastName = value; NotifyPropertyChanged("LastName"); } }
        }

        public bool IsActive
        {
            get { return mIsActive; }
            set { if (mIsActive != value) { mIsActive = value; NotifyPropertyChanged(() => IsActive); } }
        }

        public TestAddress Address
        {
            get { return mAddress; }
            // Compares references, so assigning a different but equal address still notifies.
            set { if (mAddress != value) { mAddress = value; NotifyPropertyChanged(() => Address); } }
        }

        public ICommand Command
        {
            get { return mCommand; }
            set { if (mCommand != value) { mCommand = value; NotifyPropertyChanged(() => Command); } }
        }
    }
}
