/*
 * Holds the typed name, derives a greeting from it, and collects greetings into a list when its
 * command runs. The command can run only while a name is entered. Setting Name announces both Name
 * and the derived Greeting, so bound views refresh both.
 */
using System.ComponentModel;

namespace Vector.WinFormsMvvm.Example
{
    /// <summary>
    /// Greets the name typed in, and keeps the greetings added by its command.
    /// </summary>
    public class GreetingViewModel : ViewModelBase
    {
        #region Fields

        private string mName;

        #endregion

        #region Constructors

        public GreetingViewModel()
        {
            Greetings = new BindingList<string>();
            AddGreetingCommand = new RelayCommand(
                parameter => Greetings.Add(Greeting),
                parameter => !string.IsNullOrEmpty(Name));
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return mName; }
            set
            {
                if (mName == value)
                    return;

                mName = value;
                NotifyPropertyChanged(() => Name);
                // Greeting has no setter and is computed from Name, so its change must be
                // announced here or a bound label would show an old greeting.
                NotifyPropertyChanged(() => Greeting);
            }
        }

        public string Greeting
        {
            get { return string.IsNullOrEmpty(Name) ? string.Empty : "Hello, " + Name + "!"; }
        }

        public BindingList<string> Greetings { get; private set; }

        public ICommand AddGreetingCommand { get; private set; }

        #endregion
    }
}
