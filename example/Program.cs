// A small example of the controls: one window, each control driven by a command of the
// example's own, the way a host hands commands in. Runs on Windows only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Core;
using NationalInstruments.FuseControls;

namespace FuseControls.Example
{
    /// <summary>
    /// A command as a caller of the library hands one in. Its Parameter is the model: when the
    /// command is set on a control, the control resets its own parameter and copies this one into
    /// it. Running the command hands it the control's own parameter, which is reported here.
    /// </summary>
    internal sealed class ExampleCommand : ICommandEx
    {
        private readonly Action<string> _report;

        public ExampleCommand(string label, ICommandParameter parameter, Action<string> report)
        {
            Label = label;
            Parameter = parameter;
            _report = report;
        }

        public ICommandParameter Parameter { get; }

        public string Label { get; }

        public bool IsSeparator => false;

        // CanExecute never changes, so the event is never raised and handlers need not be kept.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _report($"{Label}: {Describe(parameter)}");

        // ChoiceCommandParameter derives from ValueCommandParameter, so it is tested first.
        private static string Describe(object parameter) => parameter switch
        {
            ChoiceCommandParameter choice => $"chose {choice.Value} ({(choice.SelectedChoice as ChoiceCommandParameterChoice)?.Label})",
            ValueCommandParameter value => $"value {value.Value}",
            TextCommandParameter text => $"text \"{text.Text}\"",
            CheckableCommandParameter checkable => checkable.IsChecked ? "checked" : "unchecked",
            _ => "clicked",
        };
    }

    /// <summary>One row of the table: a name, a value and nested rows.</summary>
    internal sealed record Node(string Name, string Value, params Node[] Children);

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var app = new Application();
            var status = new TextBlock { Text = "Use a control; its command reports here.", Margin = new Thickness(0, 0, 0, 12) };
            Action<string> report = message => status.Text = message;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(status);

            panel.Children.Add(Row("Button", new FuseShellButton
            {
                Content = "Run",
                Command = new ExampleCommand("Button", null, report),
            }));

            panel.Children.Add(Row("Toggle button", new FuseShellToggleButton
            {
                Content = "Toggle",
                Command = new ExampleCommand("Toggle button", new CheckableCommandParameter { IsChecked = false }, report),
            }));

            panel.Children.Add(Row("Combo box", new FuseShellComboBox
            {
                MinWidth = 140,
                Command = new ExampleCommand("Combo box", Choices("medium"), report),
            }));

            panel.Children.Add(Row("Radio group", new FuseShellRadioGroup
            {
                Command = new ExampleCommand("Radio group", Choices("low"), report),
            }));

            panel.Children.Add(Row("Text box", new FuseShellTextBox
            {
                MinWidth = 140,
                Command = new ExampleCommand("Text box", new TextCommandParameter { Text = "Hello" }, report),
            }));

            panel.Children.Add(Row("Numeric box", new FuseShellNumericTextBox
            {
                MinWidth = 140,
                Command = new ExampleCommand("Numeric box", new ValueCommandParameter { Value = 42 }, report),
            }));

            panel.Children.Add(Row("Table", CreateTable()));

            var window = new Window
            {
                Title = "FuseControls example",
                Width = 520,
                Height = 560,
                Content = new ScrollViewer { Content = panel },
            };
            app.Run(window);
        }

        /// <summary>A fresh parameter with three choices, one of them chosen.</summary>
        private static ChoiceCommandParameter Choices(string chosen) => new()
        {
            // Choices first: setting Value then picks the matching SelectedChoice.
            Choices = new List<ChoiceCommandParameterChoice>
            {
                new("Low", "low"),
                new("Medium", "medium"),
                new("High", "high"),
            },
            Value = chosen,
        };

        /// <summary>
        /// A two-column table of nested rows. The columns and the row definition are set here,
        /// before the table is shown: applying its template seals them, and a missing row
        /// definition throws there.
        /// </summary>
        private static FuseTable CreateTable()
        {
            var table = new FuseTable { Width = 360, Height = 160 };
            table.ColumnDefinitions.Add(new FuseTableColumnDefinition { Header = "Name", Width = new GridLength(160) });
            table.ColumnDefinitions.Add(new FuseTableColumnDefinition { Header = "Value", Width = new GridLength(1, GridUnitType.Star) });

            var rowDefinition = new FuseTableRowDefinition
            {
                CanCollapse = true,
                ChildIndent = 16,
                // Each row's data item is its DataContext; its children come from Children, and
                // they use this same definition (the default ChildRowDefinition).
                ItemsSource = new Binding(nameof(Node.Children)),
            };
            rowDefinition.CellDefinitions.Add(new FuseTableCellDefinition { TextBinding = new Binding(nameof(Node.Name)) });
            rowDefinition.CellDefinitions.Add(new FuseTableCellDefinition { TextBinding = new Binding(nameof(Node.Value)) });
            table.TopLevelRowDefinition = rowDefinition;

            table.ItemsSource = new[]
            {
                new Node("Power supply", "On",
                    new Node("Voltage", "5.0 V"),
                    new Node("Current", "0.2 A")),
                new Node("Sensors", "2",
                    new Node("Temperature", "21.5 °C"),
                    new Node("Pressure", "101.3 kPa",
                        new Node("Unit", "kPa"))),
            };
            return table;
        }

        /// <summary>A caption and a control side by side.</summary>
        private static UIElement Row(string caption, FrameworkElement control)
        {
            control.Margin = new Thickness(0, 4, 0, 4);
            control.HorizontalAlignment = HorizontalAlignment.Left;
            var row = new DockPanel();
            row.Children.Add(new TextBlock { Text = caption, Width = 110, VerticalAlignment = VerticalAlignment.Center });
            row.Children.Add(control);
            return row;
        }
    }
}
