/*
 * Wraps a delegate as a command, so a caption, an action and optional icons are enough to create
 * one without writing a subclass.
 */
using System;
using System.Drawing;

using Cobra.Common.Commands;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.Commands.Interfaces;
using Cobra.Common.Database.Data;
using Cobra.Common.FormHelper;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.ProtocolParser.ProtokollParameterParser;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserInformation;

namespace SelreNex
{
    public class CobraCommand : CobraCommandBase
    {
        private readonly Action _execute;

        public CobraCommand(string caption, Action executeAction, Image largeIcon = null, Image smallIcon = null)
        {
            Caption = caption;
            _execute = executeAction;
            LargeIcon = largeIcon;
            SmallIcon = smallIcon;

            // Replaces the type name set by the base constructor with the text of the delegate's
            // method signature. With a null action, the type name stays.
            if (_execute != null)
                CommandName = _execute.Method.ToString();
        }

        public override void Execute()
        {
            // A null action makes Execute do nothing.
            if (_execute == null) return;
            _execute.Invoke();
        }
    }
}
