// Stand-in for the host CRM's API (Cobra.Common.Commands.*): ribbon tabs, groups and commands of add-in modules.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using Cobra.Common.Commands.Classes;

namespace Cobra.Common.Commands.Classes
{
    /// <summary>
    /// What changed in the host when it calls IExternalCommand.StateChanged.
    /// </summary>
    [Flags]
    public enum CommandStates
    {
        None = 0
    }

    public enum RibbonCommandStyle
    {
    }
}

namespace Cobra.Common.Commands.Extern.Interfaces
{
    using Cobra.Common.Commands.Extern.Classes;

    /// <summary>
    /// A module the host loads through MEF ([Export(typeof(IExternalModule))]); the host shows
    /// its tabs.
    /// </summary>
    public interface IExternalModule
    {
        string Name { get; }
        List<RibbonTab> Tabs { get; }
    }

    /// <summary>
    /// A ribbon command. The host keeps its button in step through PropertyChanged, calls
    /// Execute on a click and StateChanged when its state changes.
    /// </summary>
    public interface IExternalCommand : INotifyPropertyChanged
    {
        string Caption { get; }
        string CommandName { get; }
        string HelpId { get; }
        string Tooltip { get; }
        bool Enabled { get; set; }
        bool Visible { get; }
        Image LargeIcon { get; }
        Image SmallIcon { get; }
        byte[] SvgIcon { get; }
        RibbonCommandStyle Style { get; }

        void Execute();

        void StateChanged(CommandStates states, TaskScheduler context);
    }
}

namespace Cobra.Common.Commands.Extern.Classes
{
    using Cobra.Common.Commands.Extern.Interfaces;

    public class RibbonTab
    {
        public RibbonTab(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup
    {
        public RibbonGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<IExternalCommand> Commands { get; } = new List<IExternalCommand>();
    }
}
