using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Cobra.Common.Commands.Classes;
using Cobra.Common.Commands.Extern.Interfaces;

namespace SelreNex
{
    /// <summary>
    /// Base for the add-in's ribbon commands. Each bindable property raises PropertyChanged only
    /// when its value actually changes.
    /// </summary>
    public abstract class CobraCommandBase : IExternalCommand
    {
        #region members

        private string _commandName;
        private string _caption;
        private string _helpID;
        private Image _largeIcon;
        private Image _smallIcon;
        private string _tooltip;

        #endregion

        #region constructors

        protected CobraCommandBase()
        {
            // Defaults to the runtime type's full name, so every subclass gets its own name unless
            // one is set later.
            _commandName = GetType().FullName;
        }

        #endregion

        #region ICobraCommand Implementation

        public string Caption
        {
            get => _caption;
            set => SetProperty(ref _caption, value);
        }

        public string CommandName
        {
            get => _commandName;
            set => SetProperty(ref _commandName, value);
        }

        /// <summary>
        /// Commands must expose a Enabled property. The command bar (ribbon) or other controls can attach to this.
        /// </summary>
        private bool _enabled = true;

        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        public string HelpId
        {
            get => _helpID;
            set => SetProperty(ref _helpID, value);
        }

        /// <summary>
        /// Large icon visualised by command hosts.
        /// </summary>
        public Image LargeIcon
        {
            get => _largeIcon;
            set => SetProperty(ref _largeIcon, value);
        }

        /// <summary>
        /// Small icon visualised by command hosts.
        /// </summary>
        public Image SmallIcon
        {
            get => _smallIcon;
            set => SetProperty(ref _smallIcon, value);
        }

        public string Tooltip
        {
            get => _tooltip;
            set => SetProperty(ref _tooltip, value);
        }

        /// <summary>
        /// Commands must expose a Visibility property. The command bar (ribbon) or other controls can attach to this.
        /// </summary>
        private bool _visible = true;

        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value);
        }

        #endregion

        #region public api

        /// <summary>
        /// Called by the host when the command is invoked.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Is called by the application host whenever a command's state changes (e.g. SelectionChanged)
        /// You can use the context parameter to keep track of the current GUI context and perform user interface alterations.
        /// </summary>
        public virtual void StateChanged(CommandStates states, TaskScheduler context)
        {
        }

        #endregion

        #region property support

        /// <summary>
        /// Returns false and raises nothing if the new value equals the stored one. Object.Equals
        /// treats two nulls as equal, so setting null over null is not a change.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;

            storage = value;
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// SvgIcon and Style are plain auto-properties and raise no PropertyChanged when set.
        /// </summary>
        public byte[] SvgIcon { get; set; }

        public RibbonCommandStyle Style { get; set; }
    }
}
