/*
 * A view model with a single City property that notifies only when the value actually changes. It
 * serves as the nested object in path tests.
 */
namespace Vector.WinFormsMvvm.Tests
{
    public class TestAddress : ViewModelBase
    {
        private string mCity;

        public string City
        {
            get { return mCity; }
            set { if (mCity != value) { mCity = value; NotifyPropertyChanged(() => City); } }
        }
    }
}
