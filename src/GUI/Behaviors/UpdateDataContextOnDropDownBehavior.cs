/*
 * Attached property that, when true on a ComboBox, makes each opening of its drop-down call Update
 * on the ComboBox's DataContext, if that context implements IUpdatableDataContext. Setting it
 * false unsubscribes the handler. On any element other than a ComboBox, the value is stored but
 * has no effect.
 */
using SafeMoveCommon.GUI.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SafeMoveCommon.GUI.Behaviors
{
    public static class UpdateDataContextOnDropDownBehavior
    {
        public static readonly DependencyProperty UpdateDataContextOnDropDownProperty =
            DependencyProperty.RegisterAttached("UpdateDataContextOnDropDown", typeof(bool),
            typeof(UpdateDataContextOnDropDownBehavior), new PropertyMetadata(false, UpdateDataContextOnDropDownChanged));


        public static bool GetUpdateDataContextOnDropDown(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(UpdateDataContextOnDropDownProperty);
        }

        public static void SetUpdateDataContextOnDropDown(DependencyObject depObj, bool value)
        {
            depObj.SetValue(UpdateDataContextOnDropDownProperty, value);
        }

        private static void UpdateDataContextOnDropDownChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is ComboBox comboBox)
            {
                // WPF calls this only when the value actually changes, so setting true twice
                // doesn't subscribe the handler twice.
                if ((bool)e.NewValue)
                {
                    comboBox.DropDownOpened += comboBox_DropDownOpened;
                }
                else
                {
                    comboBox.DropDownOpened -= comboBox_DropDownOpened;
                }
            }
        }

        private static void comboBox_DropDownOpened(object sender, EventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                // The DataContext is read at the moment the drop-down opens, so the current
                // context is the one updated; contexts of other types are ignored.
                if (comboBox.DataContext is IUpdatableDataContext dataContext)
                {
                    dataContext.Update();
                }
            }
        }
    }
}
