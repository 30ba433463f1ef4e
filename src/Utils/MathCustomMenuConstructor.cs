/*
 * Builds a context menu for a MathArea with Copy, Paste and Cut items wired to a
 * ContextMenuProvider. It also registers command bindings on that MathArea for Copy, Cut, Paste
 * and SelectAll. Each binding reports its shortcut name, then hands the work to ClipboardHandler
 * or the selection box. An attached flag records that the bindings exist, so building a menu again
 * for the same MathArea adds menu items but no second set of bindings. The two styles are looked
 * up from application resources when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sytazo.Windows.Localization;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Editing.EditingHandler;

namespace Sytazo.Windows.MathEditor.Utils
{
    internal static class MathCustomMenuConstructor
    {
        /// <summary>
        /// Attached flag, false by default, marking a MathArea whose clipboard and select-all
        /// bindings are already in place.
        /// </summary>
        public static readonly DependencyProperty IsCommandBoundProperty =
            DependencyProperty.RegisterAttached("IsCommandBound", typeof(bool), typeof(MathCustomMenuConstructor),
                new PropertyMetadata(false));

        public static void SetIsCommandBound(MathArea mathArea, bool value)
        {
            mathArea.SetValue(IsCommandBoundProperty, value);
        }

        public static bool GetIsCommandBound(MathArea mathArea)
        {
            return (bool) mathArea.GetValue(IsCommandBoundProperty);
        }

        /// <summary>
        /// Looked up once when the class is first used; FindResource throws if the key is absent,
        /// so these styles must be in the application resources by then.
        /// </summary>
        private static readonly Style FormulaContextMenuItemStyle =
            (Style) Application.Current.FindResource("Style.MenuItem.Default");

        private static readonly Style FormulaContextMenuStyle =
            (Style) Application.Current.FindResource("Style.ContextMenu.Default");

        /// <summary>
        /// Replaced by each BuildContextMenu call, so it holds only the provider for the latest
        /// MathArea; earlier menus keep the commands they were given.
        /// </summary>
        private static ContextMenuProvider ContextMenuProvider { get; set; }

        public static ContextMenu BuildContextMenu(MathArea mathArea)
        {
            var mathContextMenu = new ContextMenu()
            {
                Style = FormulaContextMenuStyle,
            };
            // Menu items are added on every call, while the bindings below are added only the
            // first time for a given MathArea.
            AddNormalMenuItem(mathArea, mathContextMenu);
            AddClipboardCommandsBindings(mathArea);
            return mathContextMenu;
        }

        private static void AddNormalMenuItem(MathArea mathArea, ContextMenu mathContextMenu)
        {
            ContextMenuProvider = new ContextMenuProvider(mathArea);
            mathContextMenu.Items.Add(new MenuItem
            {
                Header = Lang.Get("Lang.BoardEditContextMenu.Copy"),
                Command = ContextMenuProvider.CopyCommand,
                Style = FormulaContextMenuItemStyle,
                InputGestureText = "Ctrl+C",
            });
            mathContextMenu.Items.Add(new MenuItem
            {
                Header = Lang.Get("Lang.BoardEditContextMenu.Paste"),
                Command = ContextMenuProvider.PasteCommand,
                Style = FormulaContextMenuItemStyle,
                InputGestureText = "Ctrl+V",
            });
            mathContextMenu.Items.Add(new MenuItem
            {
                Header = Lang.Get("Lang.BoardEditContextMenu.Cut"),
                Command = ContextMenuProvider.CutCommand,
                Style = FormulaContextMenuItemStyle,
                InputGestureText = "Ctrl+X"
            });
        }

        private static void AddClipboardCommandsBindings(MathArea mathArea)
        {
            if (GetIsCommandBound(mathArea))
                return;
            // The flag is set before the bindings are added, so later menu builds for this
            // MathArea return at the check above.
            SetIsCommandBound(mathArea, true);
            // Each handler reports its shortcut name first and then does the work; the lambdas
            // keep a reference to this MathArea.
            AddCommandBinding(mathArea, ApplicationCommands.Copy,
                () =>
                {
                    EventReportHelper.ReportShortcutKey("Ctrl+C");
                    ClipboardHandler.SendDataToClipboard(mathArea, false);
                });
            AddCommandBinding(mathArea, ApplicationCommands.Cut,
                () =>
                {
                    EventReportHelper.ReportShortcutKey("Ctrl+X");
                    ClipboardHandler.SendDataToClipboard(mathArea, true);
                });
            AddCommandBinding(mathArea, ApplicationCommands.Paste,
                () =>
                {
                    EventReportHelper.ReportShortcutKey("Ctrl+V");
                    ClipboardHandler.GetDataFromClipboard(mathArea);
                });
            AddCommandBinding(mathArea, ApplicationCommands.SelectAll,
                () =>
                {
                    EventReportHelper.ReportShortcutKey("Ctrl+A");
                    SelectAll(mathArea);
                });
        }

        private static void AddCommandBinding(MathArea mathArea, ICommand command, Action action)
        {
            var commandBinding = new CommandBinding(command);
            // Sender and arguments are ignored; the action works on the MathArea it captured.
            commandBinding.Executed += (sender, args) => action.Invoke();
            mathArea.CommandBindings.Add(commandBinding);
        }

        private static void SelectAll(MathArea mathArea)
        {
            // Selects only when the selection box reports success, in which case the item list is
            // taken as non-null.
            if (mathArea.SelectionBox.SelectAll(out IList<Render.VathBase>? selectionItems))
                mathArea.SelectionBox.SelectMathItems(selectionItems!);
        }
    }
}
