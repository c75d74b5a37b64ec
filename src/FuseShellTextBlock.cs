/*
 * Provides a text block that acts as a command source, holding a command, parameter and target and
 * enabling or disabling itself from the command's executability. When Command changes, the old
 * command's CanExecuteChanged handler is removed before the shared base handling runs, and the new
 * command's handler is attached after it. Each hook or unhook recomputes IsEnabled right away. The
 * constructor assigns a fresh text command parameter, and the static constructor sets the default
 * style key, foreground brush and character-ellipsis trimming.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
	public class FuseShellTextBlock : TextBlock, ICommandSourceEx
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(FuseShellTextBlock), new FrameworkPropertyMetadata(null, OnCommandChanged));

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(FuseShellTextBlock), new PropertyMetadata(null, OnCommandParameterChanged));

		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(FuseShellTextBlock), new PropertyMetadata(null));

		public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(string), typeof(FuseShellTextBlock), new PropertyMetadata(null));

		/// <summary>
		/// Keeps the exact delegate attached to the hooked command so that same instance can be
		/// detached later. It is null while no command is hooked.
		/// </summary>
		private EventHandler _canExecuteChangedHandler;

		public ICommand Command
		{
			get
			{
				return (ICommand)GetValue(CommandProperty);
			}
			set
			{
				SetValue(CommandProperty, value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		public IInputElement CommandTarget
		{
			get
			{
				return (IInputElement)GetValue(CommandTargetProperty);
			}
			set
			{
				SetValue(CommandTargetProperty, value);
			}
		}

		public string State
		{
			get
			{
				return (string)GetValue(StateProperty);
			}
			set
			{
				SetValue(StateProperty, value);
			}
		}

		static FuseShellTextBlock()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellTextBlock), new FrameworkPropertyMetadata(typeof(FuseShellTextBlock)));
			TextBlock.ForegroundProperty.OverrideMetadata(typeof(FuseShellTextBlock), new FrameworkPropertyMetadata(PlatformBrush.Parse("NIBlack").Brush));
			TextBlock.TextTrimmingProperty.OverrideMetadata(typeof(FuseShellTextBlock), new FrameworkPropertyMetadata(TextTrimming.CharacterEllipsis));
		}

		private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FuseShellTextBlock fuseShellTextBlock = (FuseShellTextBlock)d;
			ICommand command = (ICommand)e.OldValue;
			ICommand command2 = (ICommand)e.NewValue;
			if (command != null)
			{
				// Detaching relies on the stored handler, which HookCommand overwrites each time a
				// new command is attached.
				fuseShellTextBlock.UnhookCommand(command);
			}
			BaseCommandParameter.HandleCommandChanged(d, e);
			if (command2 != null)
			{
				fuseShellTextBlock.HookCommand(command2);
			}
		}

		private void HookCommand(ICommand command)
		{
			_canExecuteChangedHandler = delegate
			{
				UpdateCanExecute();
			};
			command.CanExecuteChanged += _canExecuteChangedHandler;
			// Evaluates immediately so IsEnabled matches the new command without waiting for its
			// first CanExecuteChanged event.
			UpdateCanExecute();
		}

		private void UnhookCommand(ICommand command)
		{
			if (_canExecuteChangedHandler != null)
			{
				command.CanExecuteChanged -= _canExecuteChangedHandler;
				_canExecuteChangedHandler = null;
			}
			UpdateCanExecute();
		}

		private static void OnCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BaseCommandParameter.HandleCommandParameterChanged(d, e);
		}

		private void UpdateCanExecute()
		{
			// Overwrites IsEnabled on every call, so a directly assigned value is replaced
			// whenever the command is swapped or raises CanExecuteChanged.
			base.IsEnabled = CommandHelpers.CanExecuteCommandSource(this);
		}

		public FuseShellTextBlock()
		{
			CommandParameter = new TextCommandParameter();
		}
	}
}
