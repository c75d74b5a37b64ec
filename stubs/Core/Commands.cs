// Stand-in for the maker's NationalInstruments.Core command layer, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A command that describes itself: the parameter that holds its model state, the label a
    /// menu item shows for it, and whether it stands for a separator.
    /// </summary>
    public interface ICommandEx : ICommand
    {
        ICommandParameter Parameter { get; }

        string Label { get; }

        bool IsSeparator { get; }
    }

    /// <summary>
    /// A command source whose command can be set.
    /// </summary>
    public interface ICommandSourceEx : ICommandSource
    {
        new ICommand Command { get; set; }
    }

    /// <summary>
    /// An editor that can commit what is typed but not yet taken in.
    /// </summary>
    public interface ICommitableEditControl
    {
        void CommitPendingEdits();
    }

    public static class CommandHelpers
    {
        /// <summary>
        /// True when the source has no command; else whether its command can run with the
        /// source's parameter.
        /// </summary>
        public static bool CanExecuteCommandSource(this ICommandSourceEx source)
        {
            var command = source.Command;
            if (command == null)
            {
                return true;
            }
            if (command is RoutedCommand routedCommand)
            {
                return routedCommand.CanExecute(source.CommandParameter, source.CommandTarget ?? source as IInputElement);
            }
            return command.CanExecute(source.CommandParameter);
        }

        /// <summary>
        /// Runs the source's command with the source's parameter when it can run, unless that
        /// parameter is already being executed.
        /// </summary>
        public static void ExecuteCommandSource(this ICommandSourceEx source)
        {
            var command = source.Command;
            var parameter = source.CommandParameter;
            if (command == null || (parameter is BaseCommandParameter baseParameter && baseParameter.IsExecuting) || !source.CanExecuteCommandSource())
            {
                return;
            }
            using (BaseCommandParameter.WrapExecuting(parameter))
            {
                if (command is RoutedCommand routedCommand)
                {
                    routedCommand.Execute(parameter, source.CommandTarget ?? source as IInputElement);
                }
                else
                {
                    command.Execute(parameter);
                }
            }
        }

        public static bool IsSeparator(ICommandEx command) => command != null && command.IsSeparator;
    }
}
